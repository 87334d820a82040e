using System;
using System.Xml.Serialization;
using System.Diagnostics;

namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public partial class viewTrip
    {

        private string arrivalContactField;

        private string arrivalContactPhoneField;

        private string arrivalPointAddressField;

        private int arrivalPointIdField;

        private bool arrivalPointIdFieldSpecified;

        private string arrivalPointNameField;

        private string auxiliaryVehicleField;

        private System.Nullable<int> auxiliaryVehicleIdField;

        private bool auxiliaryVehicleIdFieldSpecified;

        private string commentsField;

        private string costCenterField1;

        private string costCenterAreaField;

        private string costCenterBlockField;

        private string costCenterCompanyField;

        private string costCenterFieldField;

        private string costCenterTypeField;

        private int customerIdField;

        private bool customerIdFieldSpecified;

        private string customerIdentificationField;

        private string customerNameField;

        private string departureContactField;

        private string departureContactPhoneField;

        private string departurePointAddressField;

        private int departurePointIdField;

        private bool departurePointIdFieldSpecified;

        private string departurePointNameField;

        private string displayNameField;

        private string displayNameTripField;

        private string driverFullNameField;

        private System.Nullable<int> driverIdField;

        private bool driverIdFieldSpecified;

        private string driverIdentificationField;

        private System.Nullable<int> estimatedArrivalTimeSpanField;

        private bool estimatedArrivalTimeSpanFieldSpecified;

        private int executingStatusIdField;

        private bool executingStatusIdFieldSpecified;

        private string executingStatusNameField;

        private string externalCodeTripField;

        private string formatedProgrammedArrivalHourField;

        private string formatedProgrammedArrivalTimeField;

        private string formatedProgrammedArrivalTimeDateField;

        private string formatedProgrammedDepartureDateField;

        private string formatedProgrammedDepartureHourField;

        private string formatedProgrammedDepartureTimeField;

        private string formatedRealArrivalHourField;

        private string formatedRealArrivalTimeField;

        private string formatedRealArrivalTimeDateField;

        private string formatedRealDepartureHourField;

        private string formatedRealDepartureTimeField;

        private string formatedRealDepartureTimeDateField;

        private string guestNameField;

        private string guestPhoneField;

        private string jsonExtendedInfoField;

        private string municipalityField;

        private string numberPassengersField;

        private string operatingStatusExternalCodeField;

        private int operatingStatusIdField;

        private bool operatingStatusIdFieldSpecified;

        private string operatingStatusNameField;

        private string operationTypeIdField;

        private System.Nullable<int> productValudIdField;

        private bool productValudIdFieldSpecified;

        private string productValudNameField;

        private System.Nullable<System.DateTime> programmedArrivalTimeField;

        private bool programmedArrivalTimeFieldSpecified;

        private System.DateTime programmedDepartureTimeField;

        private bool programmedDepartureTimeFieldSpecified;

        private System.Nullable<System.DateTime> realArrivalTimeField;

        private bool realArrivalTimeFieldSpecified;

        private System.Nullable<System.DateTime> realDepartureTimeField;

        private bool realDepartureTimeFieldSpecified;

        private string reserveDaysField;

        private string reserveMinutesField;

        private bool showMessageField;

        private bool showMessageFieldSpecified;

        private System.Nullable<System.DateTime> timestampField;

        private bool timestampFieldSpecified;

        private string transporterIdField;

        private int tripHasLoadField;

        private bool tripHasLoadFieldSpecified;

        private int tripHasUnLoadField;

        private bool tripHasUnLoadFieldSpecified;

        private int tripIdField;

        private bool tripIdFieldSpecified;

        private string tripMessageField;

        private System.Nullable<int> tripRestProfileIdField;

        private bool tripRestProfileIdFieldSpecified;

        private string tripRestProfileNameField;

        private int tripRouteTemplateIdField;

        private bool tripRouteTemplateIdFieldSpecified;

        private string tripRouteTemplateNameField;

        private int tripTypeIdField;

        private bool tripTypeIdFieldSpecified;

        private string tripTypeNameField;

        private System.Nullable<int> vehicleIdField;

        private bool vehicleIdFieldSpecified;

        private string vehicleTypeIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string arrivalContact
        {
            get
            {
                return this.arrivalContactField;
            }
            set
            {
                this.arrivalContactField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string arrivalContactPhone
        {
            get
            {
                return this.arrivalContactPhoneField;
            }
            set
            {
                this.arrivalContactPhoneField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string arrivalPointAddress
        {
            get
            {
                return this.arrivalPointAddressField;
            }
            set
            {
                this.arrivalPointAddressField = value;
            }
        }

        /// <remarks/>
        public int arrivalPointId
        {
            get
            {
                return this.arrivalPointIdField;
            }
            set
            {
                this.arrivalPointIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool arrivalPointIdSpecified
        {
            get
            {
                return this.arrivalPointIdFieldSpecified;
            }
            set
            {
                this.arrivalPointIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string arrivalPointName
        {
            get
            {
                return this.arrivalPointNameField;
            }
            set
            {
                this.arrivalPointNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string auxiliaryVehicle
        {
            get
            {
                return this.auxiliaryVehicleField;
            }
            set
            {
                this.auxiliaryVehicleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> auxiliaryVehicleId
        {
            get
            {
                return this.auxiliaryVehicleIdField;
            }
            set
            {
                this.auxiliaryVehicleIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool auxiliaryVehicleIdSpecified
        {
            get
            {
                return this.auxiliaryVehicleIdFieldSpecified;
            }
            set
            {
                this.auxiliaryVehicleIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string comments
        {
            get
            {
                return this.commentsField;
            }
            set
            {
                this.commentsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string costCenter
        {
            get
            {
                return this.costCenterField1;
            }
            set
            {
                this.costCenterField1 = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string costCenterArea
        {
            get
            {
                return this.costCenterAreaField;
            }
            set
            {
                this.costCenterAreaField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string costCenterBlock
        {
            get
            {
                return this.costCenterBlockField;
            }
            set
            {
                this.costCenterBlockField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string costCenterCompany
        {
            get
            {
                return this.costCenterCompanyField;
            }
            set
            {
                this.costCenterCompanyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string costCenterField
        {
            get
            {
                return this.costCenterFieldField;
            }
            set
            {
                this.costCenterFieldField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string costCenterType
        {
            get
            {
                return this.costCenterTypeField;
            }
            set
            {
                this.costCenterTypeField = value;
            }
        }

        /// <remarks/>
        public int customerId
        {
            get
            {
                return this.customerIdField;
            }
            set
            {
                this.customerIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool customerIdSpecified
        {
            get
            {
                return this.customerIdFieldSpecified;
            }
            set
            {
                this.customerIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string customerIdentification
        {
            get
            {
                return this.customerIdentificationField;
            }
            set
            {
                this.customerIdentificationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string customerName
        {
            get
            {
                return this.customerNameField;
            }
            set
            {
                this.customerNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string departureContact
        {
            get
            {
                return this.departureContactField;
            }
            set
            {
                this.departureContactField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string departureContactPhone
        {
            get
            {
                return this.departureContactPhoneField;
            }
            set
            {
                this.departureContactPhoneField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string departurePointAddress
        {
            get
            {
                return this.departurePointAddressField;
            }
            set
            {
                this.departurePointAddressField = value;
            }
        }

        /// <remarks/>
        public int departurePointId
        {
            get
            {
                return this.departurePointIdField;
            }
            set
            {
                this.departurePointIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool departurePointIdSpecified
        {
            get
            {
                return this.departurePointIdFieldSpecified;
            }
            set
            {
                this.departurePointIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string departurePointName
        {
            get
            {
                return this.departurePointNameField;
            }
            set
            {
                this.departurePointNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string displayName
        {
            get
            {
                return this.displayNameField;
            }
            set
            {
                this.displayNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string displayNameTrip
        {
            get
            {
                return this.displayNameTripField;
            }
            set
            {
                this.displayNameTripField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string driverFullName
        {
            get
            {
                return this.driverFullNameField;
            }
            set
            {
                this.driverFullNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> driverId
        {
            get
            {
                return this.driverIdField;
            }
            set
            {
                this.driverIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool driverIdSpecified
        {
            get
            {
                return this.driverIdFieldSpecified;
            }
            set
            {
                this.driverIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string driverIdentification
        {
            get
            {
                return this.driverIdentificationField;
            }
            set
            {
                this.driverIdentificationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> estimatedArrivalTimeSpan
        {
            get
            {
                return this.estimatedArrivalTimeSpanField;
            }
            set
            {
                this.estimatedArrivalTimeSpanField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool estimatedArrivalTimeSpanSpecified
        {
            get
            {
                return this.estimatedArrivalTimeSpanFieldSpecified;
            }
            set
            {
                this.estimatedArrivalTimeSpanFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int executingStatusId
        {
            get
            {
                return this.executingStatusIdField;
            }
            set
            {
                this.executingStatusIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool executingStatusIdSpecified
        {
            get
            {
                return this.executingStatusIdFieldSpecified;
            }
            set
            {
                this.executingStatusIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string executingStatusName
        {
            get
            {
                return this.executingStatusNameField;
            }
            set
            {
                this.executingStatusNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string externalCodeTrip
        {
            get
            {
                return this.externalCodeTripField;
            }
            set
            {
                this.externalCodeTripField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedProgrammedArrivalHour
        {
            get
            {
                return this.formatedProgrammedArrivalHourField;
            }
            set
            {
                this.formatedProgrammedArrivalHourField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedProgrammedArrivalTime
        {
            get
            {
                return this.formatedProgrammedArrivalTimeField;
            }
            set
            {
                this.formatedProgrammedArrivalTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedProgrammedArrivalTimeDate
        {
            get
            {
                return this.formatedProgrammedArrivalTimeDateField;
            }
            set
            {
                this.formatedProgrammedArrivalTimeDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedProgrammedDepartureDate
        {
            get
            {
                return this.formatedProgrammedDepartureDateField;
            }
            set
            {
                this.formatedProgrammedDepartureDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedProgrammedDepartureHour
        {
            get
            {
                return this.formatedProgrammedDepartureHourField;
            }
            set
            {
                this.formatedProgrammedDepartureHourField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedProgrammedDepartureTime
        {
            get
            {
                return this.formatedProgrammedDepartureTimeField;
            }
            set
            {
                this.formatedProgrammedDepartureTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedRealArrivalHour
        {
            get
            {
                return this.formatedRealArrivalHourField;
            }
            set
            {
                this.formatedRealArrivalHourField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedRealArrivalTime
        {
            get
            {
                return this.formatedRealArrivalTimeField;
            }
            set
            {
                this.formatedRealArrivalTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedRealArrivalTimeDate
        {
            get
            {
                return this.formatedRealArrivalTimeDateField;
            }
            set
            {
                this.formatedRealArrivalTimeDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedRealDepartureHour
        {
            get
            {
                return this.formatedRealDepartureHourField;
            }
            set
            {
                this.formatedRealDepartureHourField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedRealDepartureTime
        {
            get
            {
                return this.formatedRealDepartureTimeField;
            }
            set
            {
                this.formatedRealDepartureTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string formatedRealDepartureTimeDate
        {
            get
            {
                return this.formatedRealDepartureTimeDateField;
            }
            set
            {
                this.formatedRealDepartureTimeDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string guestName
        {
            get
            {
                return this.guestNameField;
            }
            set
            {
                this.guestNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string guestPhone
        {
            get
            {
                return this.guestPhoneField;
            }
            set
            {
                this.guestPhoneField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string jsonExtendedInfo
        {
            get
            {
                return this.jsonExtendedInfoField;
            }
            set
            {
                this.jsonExtendedInfoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string municipality
        {
            get
            {
                return this.municipalityField;
            }
            set
            {
                this.municipalityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string numberPassengers
        {
            get
            {
                return this.numberPassengersField;
            }
            set
            {
                this.numberPassengersField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string operatingStatusExternalCode
        {
            get
            {
                return this.operatingStatusExternalCodeField;
            }
            set
            {
                this.operatingStatusExternalCodeField = value;
            }
        }

        /// <remarks/>
        public int operatingStatusId
        {
            get
            {
                return this.operatingStatusIdField;
            }
            set
            {
                this.operatingStatusIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool operatingStatusIdSpecified
        {
            get
            {
                return this.operatingStatusIdFieldSpecified;
            }
            set
            {
                this.operatingStatusIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string operatingStatusName
        {
            get
            {
                return this.operatingStatusNameField;
            }
            set
            {
                this.operatingStatusNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string operationTypeId
        {
            get
            {
                return this.operationTypeIdField;
            }
            set
            {
                this.operationTypeIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> productValudId
        {
            get
            {
                return this.productValudIdField;
            }
            set
            {
                this.productValudIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productValudIdSpecified
        {
            get
            {
                return this.productValudIdFieldSpecified;
            }
            set
            {
                this.productValudIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string productValudName
        {
            get
            {
                return this.productValudNameField;
            }
            set
            {
                this.productValudNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> programmedArrivalTime
        {
            get
            {
                return this.programmedArrivalTimeField;
            }
            set
            {
                this.programmedArrivalTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool programmedArrivalTimeSpecified
        {
            get
            {
                return this.programmedArrivalTimeFieldSpecified;
            }
            set
            {
                this.programmedArrivalTimeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public System.DateTime programmedDepartureTime
        {
            get
            {
                return this.programmedDepartureTimeField;
            }
            set
            {
                this.programmedDepartureTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool programmedDepartureTimeSpecified
        {
            get
            {
                return this.programmedDepartureTimeFieldSpecified;
            }
            set
            {
                this.programmedDepartureTimeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> realArrivalTime
        {
            get
            {
                return this.realArrivalTimeField;
            }
            set
            {
                this.realArrivalTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool realArrivalTimeSpecified
        {
            get
            {
                return this.realArrivalTimeFieldSpecified;
            }
            set
            {
                this.realArrivalTimeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> realDepartureTime
        {
            get
            {
                return this.realDepartureTimeField;
            }
            set
            {
                this.realDepartureTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool realDepartureTimeSpecified
        {
            get
            {
                return this.realDepartureTimeFieldSpecified;
            }
            set
            {
                this.realDepartureTimeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string reserveDays
        {
            get
            {
                return this.reserveDaysField;
            }
            set
            {
                this.reserveDaysField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string reserveMinutes
        {
            get
            {
                return this.reserveMinutesField;
            }
            set
            {
                this.reserveMinutesField = value;
            }
        }

        /// <remarks/>
        public bool showMessage
        {
            get
            {
                return this.showMessageField;
            }
            set
            {
                this.showMessageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool showMessageSpecified
        {
            get
            {
                return this.showMessageFieldSpecified;
            }
            set
            {
                this.showMessageFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> timestamp
        {
            get
            {
                return this.timestampField;
            }
            set
            {
                this.timestampField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified
        {
            get
            {
                return this.timestampFieldSpecified;
            }
            set
            {
                this.timestampFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string transporterId
        {
            get
            {
                return this.transporterIdField;
            }
            set
            {
                this.transporterIdField = value;
            }
        }

        /// <remarks/>
        public int tripHasLoad
        {
            get
            {
                return this.tripHasLoadField;
            }
            set
            {
                this.tripHasLoadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tripHasLoadSpecified
        {
            get
            {
                return this.tripHasLoadFieldSpecified;
            }
            set
            {
                this.tripHasLoadFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int tripHasUnLoad
        {
            get
            {
                return this.tripHasUnLoadField;
            }
            set
            {
                this.tripHasUnLoadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tripHasUnLoadSpecified
        {
            get
            {
                return this.tripHasUnLoadFieldSpecified;
            }
            set
            {
                this.tripHasUnLoadFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int tripId
        {
            get
            {
                return this.tripIdField;
            }
            set
            {
                this.tripIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tripIdSpecified
        {
            get
            {
                return this.tripIdFieldSpecified;
            }
            set
            {
                this.tripIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string tripMessage
        {
            get
            {
                return this.tripMessageField;
            }
            set
            {
                this.tripMessageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> tripRestProfileId
        {
            get
            {
                return this.tripRestProfileIdField;
            }
            set
            {
                this.tripRestProfileIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tripRestProfileIdSpecified
        {
            get
            {
                return this.tripRestProfileIdFieldSpecified;
            }
            set
            {
                this.tripRestProfileIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string tripRestProfileName
        {
            get
            {
                return this.tripRestProfileNameField;
            }
            set
            {
                this.tripRestProfileNameField = value;
            }
        }

        /// <remarks/>
        public int tripRouteTemplateId
        {
            get
            {
                return this.tripRouteTemplateIdField;
            }
            set
            {
                this.tripRouteTemplateIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tripRouteTemplateIdSpecified
        {
            get
            {
                return this.tripRouteTemplateIdFieldSpecified;
            }
            set
            {
                this.tripRouteTemplateIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string tripRouteTemplateName
        {
            get
            {
                return this.tripRouteTemplateNameField;
            }
            set
            {
                this.tripRouteTemplateNameField = value;
            }
        }

        /// <remarks/>
        public int tripTypeId
        {
            get
            {
                return this.tripTypeIdField;
            }
            set
            {
                this.tripTypeIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tripTypeIdSpecified
        {
            get
            {
                return this.tripTypeIdFieldSpecified;
            }
            set
            {
                this.tripTypeIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string tripTypeName
        {
            get
            {
                return this.tripTypeNameField;
            }
            set
            {
                this.tripTypeNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> vehicleId
        {
            get
            {
                return this.vehicleIdField;
            }
            set
            {
                this.vehicleIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleIdSpecified
        {
            get
            {
                return this.vehicleIdFieldSpecified;
            }
            set
            {
                this.vehicleIdFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string vehicleTypeId
        {
            get
            {
                return this.vehicleTypeIdField;
            }
            set
            {
                this.vehicleTypeIdField = value;
            }
        }
        
    }
}
