/*
 * Holds the credentials, the selected APItype and the herd ids, checked once in the constructor
 * and read-only to outside code. A null username or password throws ArgumentNullException, though
 * empty strings pass.
 */
using System;

namespace Loadwebapi
{
    abstract class AbstractDDWClientConfig
    {
        public string _username { get; protected set; }
        public string _password { get; protected set; }
        public APItype _select { get; protected set; }
        public string[] _herds { get; protected set; }

        protected AbstractDDWClientConfig(string username, string password, APItype select, string[] herds)
        {
            if (username == null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                this._username = username;
            }
            if (password == null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                this._password = password;
            }
            this._select = select;
            if (select == APItype.herd)
            {
                // Only the herd type needs ids; the other types keep whatever array they are
                // given, usually empty.
                if (herds == null || herds.Length ==0)
                {
                    throw new ArgumentNullException();
                }
            }
            this._herds = herds;

        }
    }
}
