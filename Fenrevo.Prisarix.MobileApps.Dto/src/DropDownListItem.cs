/*
 * An integer key with a string value, one entry of a drop-down list.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class DropDownListItem
    {
        public int Key { get; set; }
        public string Value { get; set; }
    }
}
