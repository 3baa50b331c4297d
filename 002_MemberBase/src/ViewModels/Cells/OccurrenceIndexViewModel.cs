/*
 * An element view model with only a parameterless constructor that calls the base constructor.
 */
using Newtonsoft.Json;
using App.Platform.Api;
using App.Platform.Ioc;
using Member.Base.Api;
using Member.Base.Services;

namespace Member.Base.ViewModels.Cells
{
    public class OccurrenceIndexViewModel : App.Platform.ViewModels.ElementViewModel
    {
        public OccurrenceIndexViewModel() : base()
        {
        }
    }
}
