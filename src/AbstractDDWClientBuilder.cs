/*
 * Maps the config's APItype to a client subclass. A null config throws, and any other value, such
 * as 0 from a select that failed to parse, returns null.
 */
using System;

namespace Loadwebapi {
  static class AbstractDDWClientBuilder
    {
        public static AbstractDDWClient Create(AbstractDDWClientConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException();
            }
            switch (config._select)
            {
                case APItype.gpluse:
                    return new DDWClientGplusE(config);
                case APItype.herd:
                    return new DDWClientHerds(config);
                case APItype.herdkpi:
                    return new DDWClientHerdKPI(config);
                default:
                    break;
            }
            return null;
        }
    }
}
