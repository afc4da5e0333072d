using System;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace Loadwebapi
{
    /// <summary>
    /// Genomics client whose document names come from the service itself, not from a fixed list.
    /// </summary>
    class DDWClientGplusE : AbstractDDWClient
    {
        const string gpluse = "GplusE";
        public DDWClientGplusE(AbstractDDWClientConfig config) : base(DDWClientGplusE.gpluse, config){
            doWork(config);
        }

        void doWork(AbstractDDWClientConfig config)
        {
            this._documents = getGplusEDoc(config._username, config._password).Result;
        }

        async Task<string[]> getGplusEDoc(string username, string password)
        {
            string urls = await callAPI(gpluse, _baseURL, username, password);
            // Expects one document name per CRLF line; blank lines are dropped, and a failed call
            // (null) lists nothing.
            return Regex.Split(urls ?? "", "\r\n").Where(s => !String.IsNullOrEmpty(s)).ToArray();
        }
    }
}
