/*
 * Builds a config from the appSettings keys username, password, select and, only when select is 3,
 * herd as a comma-separated list. A missing key makes ToString throw on null. A non-numeric select
 * leaves the type at 0, which the client builder turns into null.
 */
using System;
using System.Configuration;
using System.Linq;

namespace Loadwebapi {
    class DDWClientConfigFile : AbstractDDWClientConfig
    {
        DDWClientConfigFile(string username, string password, APItype select, string[] herds) : base(username, password, select, herds) { }

        public static DDWClientConfigFile load()
        {
            string username = ConfigurationManager.AppSettings["username"].ToString();
            string password = ConfigurationManager.AppSettings["password"].ToString();
            int i = 0;
            string[] herds = new string[] { };
            if (int.TryParse(ConfigurationManager.AppSettings["select"].ToString(), out i) && i == (int)APItype.herd)
            {

                herds = ConfigurationManager.AppSettings["herd"].ToString().Split(new char[] { ',' }).ToArray();
            }
            return new DDWClientConfigFile(username, password, (APItype)i, herds);
        }
    }
}
