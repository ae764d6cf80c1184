using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
	class CustomStackLayout: StackLayout
    {
		/// <summary>
		/// Keyed by this layout's own Id, so it holds at most one entry. A stored result is
		/// returned for any later constraints until InvalidateMeasure clears it.
		/// </summary>
		private readonly Dictionary<Guid, SizeRequest> measureCache = new Dictionary<Guid, SizeRequest>();

        public CustomStackLayout(){}

        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
        {
            var constraintSize = new Size(widthConstraint, heightConstraint);

            SizeRequest cachedMeasure;
            if (measureCache.TryGetValue(Id, out cachedMeasure))
            {
                return cachedMeasure;
            }

            var measure = base.OnSizeRequest(widthConstraint, heightConstraint);
            measureCache[Id] = measure;
            return measure;
        }

        /// <summary>
        /// Clearing comes before base, which tells parents to re-measure, so that re-measure finds
        /// the cache empty.
        /// </summary>
        protected override void InvalidateMeasure()
        {
            measureCache.Clear();
            base.InvalidateMeasure();
        }
    }

    /// <summary>
    /// Same caching as CustomStackLayout.
    /// </summary>
    public class CustomAbsoluteLayout : AbsoluteLayout
    {
        private readonly Dictionary<Guid, SizeRequest> measureCache = new Dictionary<Guid, SizeRequest>();

        public CustomAbsoluteLayout(){}

        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
        {
            var constraintSize = new Size(widthConstraint, heightConstraint);

            SizeRequest cachedMeasure;
            if (measureCache.TryGetValue(Id, out cachedMeasure))
            {
                return cachedMeasure;
            }

            var measure = base.OnSizeRequest(widthConstraint, heightConstraint);
            measureCache[Id] = measure;
            return measure;
        }

        protected override void InvalidateMeasure()
        {
            measureCache.Clear();
            base.InvalidateMeasure();
        }
    }
}
