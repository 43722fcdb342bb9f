/*
 * Caches LayoutResponse results per capsule path and screen id, so repeated requests for the same
 * screen reuse one ExecuteLayout call to the server. One shared instance is exposed through
 * Current. The whole cache is cleared whenever a CurrentCapsuleMessage arrives, and RemoveResponse
 * evicts a single entry.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using BoardServerInterface;
using BoardSharedStructures;
using BoardUtilities;
using GalaSoft.MvvmLight.Messaging;

namespace BoardToolbox.Controls
{
    public class TileLayoutsResponseCache
    {
        private static TileLayoutsResponseCache _current;
        public static TileLayoutsResponseCache Current
        {
            // The shared instance is created lazily on first access.
            get { return _current ?? (_current = new TileLayoutsResponseCache()); }
        }

        private readonly ConcurrentDictionary<string, LayoutResponse> _cachedResults = new ConcurrentDictionary<string, LayoutResponse>();
        
        public TileLayoutsResponseCache()
        {
            Messenger.Default.Register<ViewModelUtils.CurrentCapsuleMessage>(
                        this,message => 
                        {
                            _cachedResults.Clear();
                        }
                    );
        }

        private string MakeKey(string cpsPath, Guid screenId)
        {
            // Example: path "sales" with a screen id gives "sales-" followed by the Guid in its
            // default hyphenated form.
            return string.Format("{0}-{1}", cpsPath, screenId);
        }

        public void RemoveResponse(string cpsPath, Guid screenId)
        {
            String key = MakeKey(cpsPath, screenId);
            LayoutResponse temp;

            // Removing a key that is not present has no effect.
            _cachedResults.TryRemove(key, out temp);
        }

        public LayoutResponse GetResponse(Layout layout, string cpsPath, Guid screenId, string screenName)
        {
            String key = MakeKey(cpsPath, screenId);

            LayoutResponse response;
            // The key ignores the layout and screenName arguments, so a cached screen returns its
            // stored response until that entry is removed or the cache is cleared.
            if (_cachedResults.TryGetValue(key, out response))
                return response;

            // The layout is cloned so that unhiding every block below does not change the caller's
            // layout; the query runs with empty ClientFilters.
            CoreLayout copyLayout = Cloner.Clone(layout.CoreLayout);
            copyLayout.Blocks.Values.ToList().ForEach(x => x.Hidden = false);

            response = ServiceLocator.BoardServerService.ExecuteLayout(copyLayout, new ClientFilters(), cpsPath, screenId, screenName);
            // If another thread has already stored this key, TryAdd keeps the existing entry, and
            // this caller still gets its own response.
            _cachedResults.TryAdd(key, response);
            return response;
        }
    }
}
