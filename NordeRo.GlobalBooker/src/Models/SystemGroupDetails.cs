/*
 * Exposes group-level settings as read-only properties that read the shared model's current app
 * config on every get, so nothing is cached here and each read reflects whichever config is
 * loaded.
 */
namespace NordeRo.GlobalBooker.Models
{
    public class SystemGroupDetails
        {
        public string SystemGroup
            {
            get
                {
                // The null-conditional access yields null while AppConfig is unset.
                return GlobalBookerModel.Instance.AppConfig?.SystemGroup;
                }
            }

        public string HomeSystemID
            {
            get
                {
                return GlobalBookerModel.Instance.AppConfig?.HomeSystemID;
                }
            }

        public string HomeCity
            {
            get
                {
                return GlobalBookerModel.Instance.AppConfig?.HomeCity;
                }
            }

        public string ThemeName
            {
            get
                {
                // Returns null whatever the config holds.
                return null;
                }
            }
        }
    }
