/*
 * Loads the web's regional settings through the given ClientContext on first access and caches
 * them for later reads.
 */
using Microsoft.SharePoint.Client;

namespace taltadex
{
    public class cSPLocals
    {
        private ClientContext _context;
        private RegionalSettings _RegionalSettings;
        public RegionalSettings RegionalSettings
        {
            get
            {
                // With a server version below 15 nothing is queried and the property returns null.
                if (_context.ServerLibraryVersion.Major >= 15)
                {
                    if (_RegionalSettings == null)
                    {
                        _RegionalSettings = _context.Web.RegionalSettings;
                        _context.Load(_RegionalSettings);
                        _context.ExecuteQuery();
                    }
                }                
                return _RegionalSettings;
            }
        }

        public cSPLocals(ClientContext context)
        {
            _context = context;            
        }
    }
}
