/*
 * Checks two DTO rules that need no device: reading a WKT point and splitting dropdown text on
 * dashes into text and aux values.
 */
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.GeoReferenceModel;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    public class DtoRulesTests
    {
        [Fact]
        public void LocationPointParseReadsWktPointAndRefusesShortText()
        {
            // WKT lists longitude before latitude, so -74.0817 becomes Longitude and 4.6097
            // becomes Latitude, compared to six decimals.
            var point = LocationPoint.Parse("POINT (-74.0817 4.6097)");
            Assert.Equal(4.6097, point.Latitude, 6);
            Assert.Equal(-74.0817, point.Longitude, 6);

            // Text with a single coordinate, and empty text, both give null.
            Assert.Null(LocationPoint.Parse("POINT (-74.08)"));
            Assert.Null(LocationPoint.Parse(""));
        }

        [Fact]
        public void ListItemFromDropDownSplitsTextAndAuxValues()
        {
            // "Finca-F01-12.5" splits on each dash into the text, AuxValue1 and AuxValue2. The dot
            // in 12.5 stays part of the value.
            var item = new DataFormFieldListItem(5, new DropDownListItem { Key = 3, Value = "Finca-F01-12.5" });
            Assert.Equal(5, item.FieldId);
            Assert.Equal(3, item.ListItemId);
            Assert.Equal("Finca", item.ListItemText);
            Assert.Equal("F01", item.AuxValue1);
            Assert.Equal("12.5", item.AuxValue2);

            var plain = new DataFormFieldListItem(5, new DropDownListItem { Key = 4, Value = "Sin guion" });
            Assert.Equal("Sin guion", plain.ListItemText);
            Assert.Null(plain.AuxValue1);
        }
    }
}
