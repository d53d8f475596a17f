using System.Configuration;

namespace ProteinPhosphoList.Properties
{
    /// <summary>
    /// The base of Settings and Colors. Mono's settings provider writes a setting that was not
    /// assigned since the last Reload as an empty value, so a saved header name would read back as
    /// "" and a colour as Color.Empty. Assigning each setting its own value first saves every
    /// setting as it is.
    /// </summary>
    internal abstract class MonoSettingsBase : ApplicationSettingsBase
    {
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
            {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }
    }
}
