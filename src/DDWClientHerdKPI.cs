/*
 * A client for the "herdKPI" segment. Its constructor blocks on getDatamarts with the config's
 * credentials to fill _documents.
 */
namespace Loadwebapi
{
    partial class DDWClientHerdKPI : AbstractDDWClient
    {
        const string herdKPI = "herdKPI";
        public DDWClientHerdKPI(AbstractDDWClientConfig config) : base(DDWClientHerdKPI.herdKPI, config){
            doWork(config);
        }

        void doWork(AbstractDDWClientConfig config)
        {
            this._documents = getDatamarts(config._username, config._password).Result;
        }
    }
}
