// Stand-in for the Tapjoy ad SDK: no ads are served; content is always ready and a shown video completes.
using System;

namespace Tapjoy {
    public class Placement {
        public bool IsContentReady() { return true; }
        public void ShowVideo(Action<string> onClosed) { onClosed(null); }
    }
}
