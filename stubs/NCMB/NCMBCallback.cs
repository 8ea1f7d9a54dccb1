// Stand-in for the NCMB SDK's callback delegates (NIFCLOUD mobile backend SDK).
using System.Collections.Generic;

namespace NCMB
{
    public delegate void NCMBCallback(NCMBException error);
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
    public delegate void NCMBCountCallback(int count, NCMBException error);
    public delegate void NCMBGetCallback<T>(T obj, NCMBException error);
}
