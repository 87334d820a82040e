-- Tablas de la base de ubicaciones (PrisarixLocationContext): una por DbSet, con las columnas de las clases Dto.Location.

CREATE TABLE LocationFrame (
    LocationFrameId TEXT NOT NULL PRIMARY KEY,
    VehicleId INTEGER NOT NULL,
    ModemImei TEXT,
    EventTypeCode TEXT,
    DateTimeUTC TEXT NOT NULL,
    GpsStatus INTEGER NOT NULL,
    Latitude REAL NOT NULL,
    Longitude REAL NOT NULL,
    Address TEXT,
    Altitude INTEGER NOT NULL,
    Speed INTEGER NOT NULL,
    Odometer REAL NOT NULL,
    Heading INTEGER NOT NULL,
    EngineStatus INTEGER NOT NULL,
    DateTimeSaveLocalDb TEXT NOT NULL,
    SendServerStatus INTEGER NOT NULL,
    ExtendedInfo TEXT
);

CREATE TABLE ModemModelEventMapping (
    EventTypeId INTEGER NOT NULL PRIMARY KEY,
    Alias TEXT,
    EventMappingId INTEGER NOT NULL,
    EventTypeName TEXT,
    ModemModelId INTEGER NOT NULL
);

CREATE TABLE AppSetting (
    SettingId INTEGER NOT NULL PRIMARY KEY,
    SettingName TEXT,
    SettingValue TEXT
);
