// Stand-in for the XLabs library (XLabs.Forms.Mvvm.ViewFactory): only the members Sellatix calls.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace XLabs.Forms.Mvvm
{
    /// <summary>
    /// Maps each view model type to the page type that shows it, and builds both together.
    /// </summary>
    public static class ViewFactory
    {
        private static readonly Dictionary<Type, Type> _views = new Dictionary<Type, Type>();

        public static void Register<TView, TViewModel>()
            where TView : Page
            where TViewModel : ViewModel
        {
            lock (_views)
            {
                _views[typeof(TViewModel)] = typeof(TView);
            }
        }

        /// <summary>
        /// Creates the page registered for viewModelType and a new view model, runs the initialiser
        /// on both, then binds the page to the view model and gives the view model the page's
        /// navigation. Returns the page.
        /// </summary>
        public static object CreatePage(Type viewModelType, Action<object, Page> initialiser = null)
        {
            Type viewType;
            lock (_views)
            {
                if (!_views.TryGetValue(viewModelType, out viewType))
                {
                    throw new InvalidOperationException("Unknown View for ViewModel " + viewModelType.FullName);
                }
            }

            var page = (Page)Activator.CreateInstance(viewType);
            var viewModel = (ViewModel)Activator.CreateInstance(viewModelType);

            initialiser?.Invoke(viewModel, page);

            page.BindingContext = viewModel;
            viewModel.Navigation = new ViewModelNavigation(page.Navigation);
            return page;
        }
    }
}
