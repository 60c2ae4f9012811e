using Sunny.UI;

namespace Obsalin
{
    public partial class FrmYellosaCoZaSetting : UIEditForm
    {
    }
}
