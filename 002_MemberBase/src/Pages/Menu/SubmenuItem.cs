/*
 * Menu entry whose default command opens an overlay listing Entries and passes it the optional
 * cancel action. Assigning Command afterwards, as MenuPage does for single entries, replaces that
 * overlay behaviour.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Member.Base.Pages.Menu
{
    public class SubmenuItem : Item
    {
        public List<Views.Submenu.SubmenuItem> Entries { get; set; } = new List<Views.Submenu.SubmenuItem>();

        private readonly Action _onCancelAction;

        public SubmenuItem()
        {
            Command = new Command(async () => { await ShowOverlayWithOptions(); });
        }

        public SubmenuItem(Action onCancelAction) : this()
        {
            _onCancelAction = onCancelAction;
        }

        public async Task ShowOverlayWithOptions()
        {
            await new Views.Submenu(_onCancelAction) { Entries = Entries }.ShowAsync();
        }
    }
}
