/*
 * Two layouts, one stack and one absolute, remember measurement results for each pair of width and
 * height constraints. OnSizeRequest returns a stored SizeRequest when the same pair was measured
 * before, and otherwise runs the base measurement and stores its result. InvalidateMeasure empties
 * the store before passing the call on, so the next request is measured afresh. Each instance
 * keeps its own dictionary.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
	class CustomStackLayout: StackLayout
    {
		/// <summary>
		/// Keyed by the constraints, so a stored result is returned only for the same constraints,
		/// until InvalidateMeasure clears it.
		/// </summary>
		private readonly Dictionary<Size, SizeRequest> measureCache = new Dictionary<Size, SizeRequest>();

        public CustomStackLayout(){}

        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
        {
            var constraintSize = new Size(widthConstraint, heightConstraint);

            SizeRequest cachedMeasure;
            // For example, a second request at width 320 and unbounded height returns the stored
            // result, while a request at width 300 measures again; Size compares by value, so only
            // identical doubles match.
            if (measureCache.TryGetValue(constraintSize, out cachedMeasure))
            {
                return cachedMeasure;
            }

            var measure = base.OnSizeRequest(widthConstraint, heightConstraint);
            measureCache[constraintSize] = measure;
            return measure;
        }

        protected override void InvalidateMeasure()
        {
            // Without this, a layout whose children changed would keep reporting the old size for
            // any constraints it had already seen.
            measureCache.Clear();
            base.InvalidateMeasure();
        }
    }

    public class CustomAbsoluteLayout : AbsoluteLayout
    {
        /// <summary>
        /// Works like the stack layout's cache, gaining one entry per distinct constraint pair
        /// until InvalidateMeasure clears it.
        /// </summary>
        private readonly Dictionary<Size, SizeRequest> measureCache = new Dictionary<Size, SizeRequest>();

        public CustomAbsoluteLayout(){}

        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
        {
            var constraintSize = new Size(widthConstraint, heightConstraint);

            SizeRequest cachedMeasure;
            if (measureCache.TryGetValue(constraintSize, out cachedMeasure))
            {
                return cachedMeasure;
            }

            var measure = base.OnSizeRequest(widthConstraint, heightConstraint);
            measureCache[constraintSize] = measure;
            return measure;
        }

        protected override void InvalidateMeasure()
        {
            measureCache.Clear();
            base.InvalidateMeasure();
        }
    }
}
