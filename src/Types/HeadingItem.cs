/*
 * Holds one output column heading: its title, whether it is shown, its place in the output, and
 * its position in the source data.
 */
namespace ProteinPhosphoList.Types
{
    public class HeadingItem
    {
        public HeadingItem(string title, bool view, int outputPosition, int positionInData)
        {
            Title = title;
            View = view;
            OutputPosition = outputPosition;
            PositionInData = positionInData;
        }

        public string Title { get; set; }
        public bool View { get; set; }
        public int OutputPosition { get; set; }
        public int PositionInData { get; set; }
    }
}
