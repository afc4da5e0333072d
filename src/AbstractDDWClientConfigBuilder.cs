/*
 * Chooses the configuration source in a fixed order: app settings if they hold any key, else an
 * interactive prompt when no arguments are given, else the arguments. When any app setting is
 * present, command-line arguments are ignored.
 */
using System;
using System.Configuration;
using System.Threading.Tasks;

namespace Loadwebapi {
    static class AbstractDDWClientConfigBuilder
    {
        public static async Task<AbstractDDWClientConfig> Create(string[] args)
        {
            AbstractDDWClientConfig config;
            if (ConfigurationManager.AppSettings.HasKeys())
            {
                config = DDWClientConfigFile.load();
            }
            else if (args == null || args.Length == 0)
            {
                config = await DDWClientConfigCommandLine.load();

            }
            else
            {
                config = DDWClientConfigArgs.load(args);
            }
            return config;
        }
    }
}
