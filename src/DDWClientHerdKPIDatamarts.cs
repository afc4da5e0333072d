using System;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace Loadwebapi
{
    partial class DDWClientHerdKPI
    {
        async Task<string[]> getDatamarts(string username, string password)
        {
            string datamarts = await callAPI(herdKPI, _baseURL, username, password);
            // One datamart name per CRLF line; blank lines are dropped, and a failed call (null) lists
            // nothing.
            return Regex.Split(datamarts ?? "", "\r\n").Where(s => !String.IsNullOrEmpty(s)).ToArray();
        }
    }
}
