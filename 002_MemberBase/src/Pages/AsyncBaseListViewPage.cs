using System.Runtime.CompilerServices;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Effects;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using App.Platform.Utils;
using Xamarin.Forms;

namespace Member.Base.Pages
{
    /// <summary>
    /// Common implementation for all pages displaying list
    /// </summary>
    public class AsyncBaseListViewPage<CellType> : AsyncBaseListViewPageWithIntent<EmptyIntent, CellType> where CellType : class
    {
        /// <summary>
        /// Updates the view UI.
        /// </summary>
        public override void UpdateView()
        {
            base.UpdateView();

            // Re-applies the current intent so every view update starts a reload.
            SetIntent(Intent);
        }
    }
}
