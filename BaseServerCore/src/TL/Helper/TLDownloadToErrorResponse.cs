/*
 * A download answer that carries only an error result: it has no content, so DownloadTo writes
 * nothing and returns false. It is a TLDownloadToResponse so that it can stand wherever a peer's
 * stream answer is expected (TCPTL.SendRequest casts the received object to that type).
 */
using SharedClasses.Defines;

namespace BaseServer.Core.TL.Helper
{
    public class TLDownloadToErrorResponse : TLDownloadToResponse
    {
        public TLDownloadToErrorResponse(TLAPIResult result)
        {
            Result = result;
        }
    }
}
