/*
 * Properties of a feature: its name, color and icon name, plus integer template id, radius and
 * check point type id.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Routegram
{
    public class Properties
    {
        public string name { get; set; }
        public string color { get; set; }
        public string iconName { get; set; }
        public int TemplateId { get; set; }
        public int Radius { get; set; }
        public int CheckPointTypeId { get; set; }
    }
}
