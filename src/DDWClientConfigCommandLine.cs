/*
 * Prompts on the console for a username, a masked password and a data type. For the herd type it
 * lists the account's herds and reads the chosen ids. The password is collected as a SecureString,
 * then copied into a plain string because the config and the API calls take strings.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;

namespace Loadwebapi {
    class DDWClientConfigCommandLine : AbstractDDWClientConfig
    {
        DDWClientConfigCommandLine(string username, string password, APItype select, string[] herds) : base(username, password, select, herds) { }

        public static async Task<DDWClientConfigCommandLine> load()
        {
            Console.WriteLine("username:");
            string username = Console.ReadLine();
            Console.WriteLine("password:");
            SecureString securestring = getPassword();
            string password = Marshal.PtrToStringUni(Marshal.SecureStringToCoTaskMemUnicode(securestring));
            // The bounds come from the enum itself: values 1 to 3 give min 0 and max 4. min also
            // marks "no valid choice yet", which keeps the loop asking.
            var apitypes =from object t in Enum.GetValues(typeof(APItype)) select (int)t;
            int max = apitypes.Max() +1;
            int min = apitypes.Min() -1;
            int select = min;
            string[] herds = new string[] { };
            securestring.Dispose();
            // Ends the line of asterisks left by getPassword.
            Console.WriteLine();
            do
            {
                Console.WriteLine("GplusE: 1, HerdKPI: 2, Herds: 3");
                if (int.TryParse(Console.ReadLine(), out select))
                {
                    if (select <= min || select >= max)
                    {
                        select = min;
                    }
                }
                else
                {
                    select = min;
                }
            }
            while (select == min);
            if (select == (int)APItype.herd)
            {
                // Fetches the herd list with the entered credentials so the user can pick ids; a
                // failed call gives null, and getHerds then throws.
                var herdids = await AbstractDDWClient.getHerds(username, password);
                Console.WriteLine("Available herds");
                
                foreach (var d in herdids)
                {
                   // Expects the JSON to be an array of objects with Id and Name fields.
                   Console.WriteLine(d.Id + " " + d.Name);
                 }
                
                 Console.WriteLine("herdids:");
                 // Ids are split on commas without trimming, so "12, 34" yields " 34".
                 herds = Console.ReadLine().Split(new char[] { ',' }).ToArray();
            }
            return new DDWClientConfigCommandLine(username, password, (APItype)select, herds);
        }
        public static SecureString getPassword()
        {


            SecureString ss = new SecureString();
            while (true)
            {
                // Reads keys without echo. Enter ends input, Backspace drops the last character
                // and erases one asterisk, and every other key's character is appended, including
                // control keys such as Tab.
                var key = Console.ReadKey(true);

                if (key.Key == ConsoleKey.Enter)
                    break;
                else if (key.Key == ConsoleKey.Backspace)
                {
                    if (ss.Length > 0)
                    {
                        ss.RemoveAt(ss.Length - 1);
                        Console.Write("\b \b");
                    }
                }
                else
                {
                    ss.AppendChar(key.KeyChar);
                    Console.Write("*");
                }
            }
            return ss;
        }
    }
}
