using System.Configuration;

namespace ProteinPhosphoList.Properties
{
    internal sealed partial class Colors
    {
        /// <summary>
        /// Mono's settings provider writes a setting that was not assigned since the last Reload
        /// as an empty value, which reads back as Color.Empty. Assigning each setting its own value
        /// first saves every colour as it is.
        /// </summary>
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
