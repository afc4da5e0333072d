/*
 * Downloads six fixed CSV documents for each configured herd, each herd in its own subfolder and
 * URL segment.
 */
using System;
using System.Linq;

namespace Loadwebapi
{
    class DDWClientHerds : AbstractDDWClient
    {
        public DDWClientHerds(AbstractDDWClientConfig config): base("herds", config)
        {
            this._documents = new[]{"animals", "lactations", "milkmeteryields", "milkrecordings", "movements", "reproevents"}.Select(x => x + ".csv").ToArray();
        }


        public override void getData()
        {
            foreach(string herd in this._config._herds)
            {
                // Example: herd "12" gives "<cwd>\herds\12" and "{base}herds/12/". CreateDirectory
                // also creates the parent herds folder, which the base getData would otherwise
                // make.
                string directory = $"{_directory}\\{herd}";
                string url = $"{_relativeURL}{herd}/";
                Console.WriteLine(directory);
                if (!System.IO.Directory.Exists(directory))
                {
                    System.IO.Directory.CreateDirectory(directory);
                }
                foreach (string document in _documents)
                {
                    getData(document, directory, url);
                }
                
            }
        }

    }
}
