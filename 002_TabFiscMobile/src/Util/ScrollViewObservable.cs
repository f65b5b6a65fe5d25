/*
 * Horizontal scroll view that passes each change of scroll position to at most one listener. The
 * platform override calls the base first and then onScrollChanged with itself as the source, which
 * forwards the new and old offsets only while a listener is set.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace TabFisc.Mobile.Util
{
    /// <summary>
    /// HorizontalScrollView que avisa um IScrollListener a cada rolagem.
    /// </summary>
    public class ScrollViewObservable : HorizontalScrollView, IScrollListener
    {
        private IScrollListener scrollViewListener;

        public ScrollViewObservable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void setScrollViewListener(IScrollListener scrollViewListener)
        {
            // Replaces any earlier listener; passing null stops the forwarding.
            this.scrollViewListener = scrollViewListener;
        }

        protected override void OnScrollChanged(int x, int y, int oldx, int oldy)
        {
            base.OnScrollChanged(x, y, oldx, oldy);
            onScrollChanged(this, x, y, oldx, oldy);
        }

        public void onScrollChanged(IScrollListener scrollView, int x, int y, int oldx, int oldy)
        {
            if (scrollViewListener != null)
                scrollViewListener.onScrollChanged(scrollView, x, y, oldx, oldy);
        }
    }
}
