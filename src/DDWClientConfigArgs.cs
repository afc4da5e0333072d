/*
 * Builds a config from positional arguments: username, password, type number and, for type 3, herd
 * ids. For example, "u p 3 12,34" gives herds "12" and "34".
 */
using System;
using System.Linq;

namespace Loadwebapi {
    class DDWClientConfigArgs : AbstractDDWClientConfig
    {
        DDWClientConfigArgs(string username, string password, APItype select, string[] herds) : base(username, password, select, herds) { }

        public static DDWClientConfigArgs load(string[] args)
        {
            string username = args[0];
            string password = args[1];
            int i = 0;
            string[] herds = new string[] { };
            // A non-numeric type leaves i at 0, which the client builder maps to null.
            int.TryParse(args[2], out i);
            if (i == (int)APItype.herd)
            {

                herds = args[3].Split(new char[] { ',' }).ToArray();
            }
            return new DDWClientConfigArgs(username, password, (APItype)i, herds);
        }
    }
}
