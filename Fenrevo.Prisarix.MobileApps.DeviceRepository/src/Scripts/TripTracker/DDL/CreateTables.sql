-- Tablas de la base principal (PrisarixMobileContext): una por DbSet, con las columnas de las clases Dto.

CREATE TABLE TripInfo (
    TripId INTEGER NOT NULL PRIMARY KEY,
    AbruptAccelerations INTEGER NOT NULL,
    AbruptBrakings INTEGER NOT NULL,
    IdleLogs INTEGER NOT NULL,
    TripTime INTEGER NOT NULL,
    Speedings INTEGER NOT NULL,
    TraveledDistance INTEGER NOT NULL,
    AverageSpeed REAL NOT NULL,
    MovingTime INTEGER NOT NULL,
    IgnitionTime INTEGER NOT NULL,
    VehicleId INTEGER NOT NULL,
    DeparturePointId INTEGER NOT NULL,
    DeparturePointName TEXT,
    ArrivalPointId INTEGER NOT NULL,
    ArrivalPointName TEXT,
    TripRouteTemplateId INTEGER NOT NULL,
    TripRouteTemplateName TEXT,
    DriverIdentification TEXT,
    DriverFullName TEXT,
    ProgrammedDepartureTime TEXT NOT NULL,
    ProgrammedArrivalTime TEXT NOT NULL,
    OperatingStatusId INTEGER NOT NULL,
    OperatingStatusName TEXT,
    ExecutingStatusId INTEGER NOT NULL,
    ExecutingStatusName TEXT,
    VehicleName TEXT,
    TripDisplayName TEXT,
    ExternalCode TEXT,
    DriverId INTEGER NOT NULL,
    FleetId INTEGER NOT NULL,
    FleetName TEXT,
    TripTypeId INTEGER NOT NULL,
    TripTypeName TEXT,
    OperationTypeId INTEGER NOT NULL,
    OperationTypeName TEXT,
    TimespanMinutes INTEGER NOT NULL,
    DeviceId TEXT,
    IsGpsMobileVehicle INTEGER NOT NULL,
    TripExtendedInfo TEXT,
    InternalOperatingStatusId INTEGER NOT NULL
);

CREATE TABLE TripScale (
    CheckPointId INTEGER NOT NULL,
    TripId INTEGER NOT NULL,
    CheckPointName TEXT,
    ProgrammedArrivalTime TEXT,
    ProgrammedDepartureTime TEXT,
    RealArrivalTime TEXT,
    RealDepartureTime TEXT,
    OperationStatusId INTEGER NOT NULL,
    ScaleOrder INTEGER NOT NULL,
    ExecutionStatusName TEXT,
    ExecutionStatusId INTEGER NOT NULL,
    Latitude REAL,
    Longitude REAL,
    PRIMARY KEY (CheckPointId, TripId),
    FOREIGN KEY (TripId) REFERENCES TripInfo (TripId) ON DELETE CASCADE
);

CREATE INDEX IX_TripScale_TripId ON TripScale (TripId);

CREATE TABLE FormDataInfo (
    RowKey TEXT NOT NULL PRIMARY KEY,
    Partitionkey TEXT,
    FormId INTEGER NOT NULL,
    JsonFormData TEXT,
    StatusCode INTEGER NOT NULL,
    SaveDate TEXT NOT NULL,
    AuxValue1 TEXT,
    AuxValue2 TEXT
);

CREATE TABLE DataFormFieldListItem (
    FieldId INTEGER NOT NULL,
    ListItemId INTEGER NOT NULL,
    ListItemText TEXT,
    AuxValue1 TEXT,
    AuxValue2 TEXT,
    PRIMARY KEY (FieldId, ListItemId)
);

CREATE TABLE AppSettings (
    SettingId INTEGER NOT NULL PRIMARY KEY,
    SettingName TEXT,
    SettingValue TEXT
);

CREATE TABLE LogisticEventType (
    EventTypeId INTEGER NOT NULL,
    OperationTypeId INTEGER NOT NULL,
    EventTypeName TEXT,
    MaxAllowedDuration INTEGER NOT NULL,
    OperationTypeName TEXT,
    Description TEXT,
    IsUniqueByTrip INTEGER NOT NULL,
    PRIMARY KEY (EventTypeId, OperationTypeId)
);

CREATE TABLE TripLogisticEventType (
    TripId INTEGER NOT NULL,
    LogisticEvenTypeId INTEGER NOT NULL,
    CreatedDateUTC TEXT NOT NULL,
    StartDate TEXT NOT NULL,
    EndDate TEXT,
    MaxAllowedDuration INTEGER NOT NULL,
    StatusCode INTEGER NOT NULL,
    PRIMARY KEY (TripId, LogisticEvenTypeId)
);

CREATE TABLE EventType (
    EventTypeId INTEGER NOT NULL PRIMARY KEY,
    Name TEXT,
    Description TEXT,
    IconName TEXT
);

CREATE TABLE UsersPermissionForms (
    FormId INTEGER NOT NULL PRIMARY KEY,
    ApplicationId INTEGER NOT NULL,
    CustomerId INTEGER NOT NULL,
    Description TEXT,
    Name TEXT,
    Queryable INTEGER NOT NULL,
    StorageTableName TEXT,
    Title TEXT
);

CREATE TABLE TripNews (
    DateTimeTicks TEXT NOT NULL PRIMARY KEY,
    SaveDate TEXT NOT NULL,
    EventTypeId INTEGER NOT NULL,
    EventValue TEXT,
    EventDetail TEXT,
    VehicleName TEXT,
    UserName TEXT,
    StatusCode INTEGER NOT NULL
);

CREATE TABLE LogisticEventLog (
    TripId INTEGER NOT NULL,
    EventTypeId INTEGER NOT NULL,
    CreatedDateUtc TEXT NOT NULL,
    StartTime TEXT NOT NULL,
    EndTime TEXT,
    Comment TEXT,
    Latitude REAL NOT NULL,
    Longitude REAL NOT NULL,
    StatusCode INTEGER NOT NULL,
    SendStatusCode INTEGER NOT NULL,
    PRIMARY KEY (TripId, EventTypeId, CreatedDateUtc)
);

CREATE TABLE EnvironmentVariable (
    VariableKey TEXT NOT NULL PRIMARY KEY,
    VariableValue TEXT
);

CREATE TABLE DataFormField (
    FieldId INTEGER NOT NULL PRIMARY KEY,
    FieldName TEXT,
    FieldDisplayName TEXT,
    Description TEXT,
    IsQueryFilter INTEGER NOT NULL,
    QueryProcedureName TEXT,
    InputEnabled INTEGER NOT NULL,
    DefaultValue TEXT,
    MinValue TEXT,
    MaxValue TEXT,
    IsRequired INTEGER NOT NULL,
    DataTypeId INTEGER NOT NULL,
    FormId INTEGER NOT NULL
);

CREATE TABLE DataFormExtendedInfo (
    FormId INTEGER NOT NULL,
    VariableId INTEGER NOT NULL,
    VariableValue TEXT,
    Timestamp TEXT NOT NULL,
    AuxValue1 TEXT,
    AuxValue2 TEXT,
    PRIMARY KEY (FormId, VariableId)
);

CREATE TABLE TrackingTrip (
    TripId INTEGER NOT NULL PRIMARY KEY,
    TrackingTripStatus INTEGER NOT NULL
);
