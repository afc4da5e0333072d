/*
 * Numeric codes, 1 to 3, choosing which API data set to download.
 */
namespace Loadwebapi {
    public enum APItype
    {
        gpluse = 1,
        herdkpi = 2,
        herd = 3 
    }
}
