#!/usr/bin/env python3
"""Stand-in for the Motif-X web service (motif-x.med.harvard.edu), which can't be had here.

Takes the multipart POST at /cgi-bin/multimotif-x.pl as the program's HttpUploadData sends it,
finds the motifs in the uploaded foreground windows against the background, answers a page whose
result link the program reads, serves that result page on GET and logs every request and its
motifs to standard output. Listens on 127.0.0.1 only.

What the foreground windows are compared against depends on the background choice (bgdb):
- "uploaded": the windows of the uploaded background file (bgfile, in its bgtype format);
- "unaligned" (Use foreground, unaligned): the foreground windows themselves;
- a named proteome database (ipi.HUMAN.fasta and the others): these files can't be had here, so
  the background is the amino-acid composition of a typical proteome (COMPOSITION below), the
  same at every window position.

Usage: python3 stubs/motifx/motifx.py [port]   (default port 8745)
"""
import email.parser
import html
import itertools
import math
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

RESULTS = {}
# Percentages of the 20 amino acids in a typical proteome (UniProtKB/Swiss-Prot statistics).
COMPOSITION = {"A": 8.25, "R": 5.53, "N": 4.06, "D": 5.45, "C": 1.37, "Q": 3.93, "E": 6.75,
               "G": 7.07, "H": 2.27, "I": 5.96, "L": 9.66, "K": 5.84, "M": 2.42, "F": 3.86,
               "P": 4.70, "S": 6.56, "T": 5.34, "W": 1.08, "Y": 2.92, "V": 6.87}
COUNTER = itertools.count(1)


def read_form(content_type, body):
    """Returns {field: text} for the form fields and {field: bytes} for the uploaded files."""
    message = email.parser.BytesParser().parsebytes(
        b"Content-Type: " + content_type.encode() + b"\r\n\r\n" + body)
    fields, files = {}, {}
    for part in message.get_payload():
        name = part.get_param("name", header="content-disposition")
        data = part.get_payload(decode=True) or b""
        if part.get_param("filename", header="content-disposition") is not None:
            files[name] = data
        else:
            fields[name] = data.decode("utf-8", "replace")
    return fields, files


def sequences(text, kind):
    """The protein sequences of a FASTA or plain text file (one sequence a line)."""
    if kind == "fasta":
        text = "\n".join(">" if line.startswith(">") else line.strip() for line in text.splitlines())
        return [s.replace("\n", "") for s in text.split(">") if s.strip()]
    return [line.strip() for line in text.splitlines() if line.strip()]


def windows(sequence, central, width):
    """Every window of the given width centred on the central residue, padded with '-'."""
    half = width // 2
    padded = "-" * half + sequence + "-" * half
    return [padded[i:i + width] for i, residue in enumerate(sequence) if residue == central]


def binomial_tail(k, n, p):
    """P(X >= k) for X ~ Binomial(n, p)."""
    if p <= 0:
        return 0.0 if k > 0 else 1.0
    if p >= 1:
        return 1.0
    total = 0.0
    for i in range(k, n + 1):
        log = (math.lgamma(n + 1) - math.lgamma(i + 1) - math.lgamma(n - i + 1)
               + i * math.log(p) + (n - i) * math.log(1 - p))
        total += math.exp(log)
    return min(total, 1.0)


def find_motifs(foreground, frequency, width, occurrences, significance):
    """Each position and residue seen at least `occurrences` times in the foreground whose
    binomial probability against the background frequency(position, residue) is below
    `significance`."""
    centre = width // 2
    motifs = []
    n = len(foreground)
    for position in range(width):
        if position == centre:
            continue
        counts = {}
        for window in foreground:
            counts[window[position]] = counts.get(window[position], 0) + 1
        for residue, k in sorted(counts.items()):
            if residue in "-." or k < occurrences:
                continue
            probability = binomial_tail(k, n, frequency(position, residue))
            if probability < significance:
                motif = ["."] * width
                motif[centre] = foreground[0][centre]
                motif[position] = residue
                motifs.append(("".join(motif), k, probability))
    return motifs


def analyse(fields, files):
    width = int(fields.get("width", "15"))
    central = fields.get("fgcentralres", "S")
    occurrences = int(fields.get("occurrences", "20"))
    significance = float(fields.get("significance", "0.000001"))
    foreground = [line.strip() for line in files.get("fgfile", b"").decode().splitlines()
                  if len(line.strip()) == width and line.strip()[width // 2] == central]
    database = fields.get("bgdb", "unaligned")
    if database not in ("unaligned", "uploaded"):
        total = sum(COMPOSITION.values())
        frequency = lambda position, residue: COMPOSITION.get(residue, 0) / total
    else:
        background = foreground
        if database == "uploaded":
            kind = fields.get("bgtype", "fasta")
            text = files.get("bgfile", b"").decode("utf-8", "replace")
            if kind == "prealigned":
                background = [line.strip() for line in text.splitlines() if len(line.strip()) == width]
            else:
                background = [w for s in sequences(text, kind)
                              for w in windows(s, fields.get("bgcentralres", central), width)]
        if not background:
            return []
        frequency = lambda position, residue: \
            sum(1 for w in background if w[position] == residue) / len(background)
    if not foreground:
        return []
    return find_motifs(foreground, frequency, width, occurrences, significance)


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/cgi-bin/multimotif-x.pl":
            self.send_error(404)
            return
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        fields, files = read_form(self.headers.get("Content-Type", ""), body)
        motifs = analyse(fields, files)
        result = next(COUNTER)
        print("request %d: fields %s, files %s" % (result, fields, {k: len(v) for k, v in files.items()}), flush=True)
        for motif, count, probability in motifs:
            print("request %d: motif %s  %d matches  p=%.3g" % (result, motif, count, probability), flush=True)
        rows = "".join("<TR><TD>%s</TD><TD>%d</TD><TD>%.3g</TD></TR>" % (html.escape(m), c, p) for m, c, p in motifs)
        RESULTS[result] = ("<HTML><BODY><H1>motif-x results %d</H1><TABLE><TR><TH>Motif</TH><TH>Matches</TH>"
                           "<TH>P</TH></TR>%s</TABLE></BODY></HTML>" % (result, rows or "<TR><TD>none</TD></TR>"))
        self.answer("<HTML><BODY>\n<A HREF=\"/results/%d.html\" TARGET=_blank>View the results</A>\n</BODY></HTML>\n" % result)

    def do_GET(self):
        name = self.path.rsplit("/", 1)[-1]
        if self.path.startswith("/results/") and name.endswith(".html") and name[:-5].isdigit() \
                and int(name[:-5]) in RESULTS:
            self.answer(RESULTS[int(name[:-5])])
        else:
            self.send_error(404)

    def answer(self, text):
        data = text.encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/html")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8745
    print("motif-x stand-in on http://127.0.0.1:%d" % port, flush=True)
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
