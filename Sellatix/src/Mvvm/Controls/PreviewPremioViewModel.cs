using Sellatix.Communication.Services.Standings;
using XLabs.Forms.Mvvm;

namespace Sellatix.Mvvm.Controls
{
    /// <summary>
    /// One prize of a standing on the dashboard, shown by PreviewPremio.
    /// </summary>
    public class PreviewPremioViewModel : ViewModel
    {
        public GetPrizesResponse.DataDefinition Prize { get; set; }

        public string Image => Prize?.Thumb;

        public string Title => Prize?.Name;

        public string Description => Prize?.Description;
    }
}
