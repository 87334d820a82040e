-- Stand-in of the app's back end: schema and seed data of its SQLite store, run once when a new
-- data folder is created. Trip times are set relative to the day the folder is created.

CREATE TABLE users (user_name TEXT PRIMARY KEY, password TEXT NOT NULL, active INTEGER NOT NULL, application_id INTEGER NOT NULL);
CREATE TABLE sessions (session_id INTEGER PRIMARY KEY AUTOINCREMENT, token TEXT NOT NULL UNIQUE, user_name TEXT NOT NULL, application_id INTEGER NOT NULL, created_utc TEXT NOT NULL);
CREATE TABLE drivers (contact_id INTEGER PRIMARY KEY, identification TEXT NOT NULL UNIQUE, first_name TEXT NOT NULL, last_name TEXT NOT NULL, email TEXT NOT NULL, phone TEXT NOT NULL, mobile_number TEXT NOT NULL, customer_id INTEGER NOT NULL, active INTEGER NOT NULL);
CREATE TABLE user_modules (user_name TEXT NOT NULL, module_id INTEGER NOT NULL, module_name TEXT NOT NULL, controller_name TEXT NOT NULL, PRIMARY KEY (user_name, module_id));
CREATE TABLE vehicles (vehicle_id INTEGER PRIMARY KEY, display_name TEXT NOT NULL, plate TEXT NOT NULL, seconds_timespan INTEGER NOT NULL, current_odometer INTEGER NOT NULL, max_speed INTEGER NOT NULL, fleet_id INTEGER NOT NULL, fleet_name TEXT NOT NULL);
CREATE TABLE operating_statuses (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
CREATE TABLE trips (trip_id INTEGER PRIMARY KEY, display_name TEXT NOT NULL, external_code TEXT NOT NULL, driver_id INTEGER NOT NULL REFERENCES drivers, vehicle_id INTEGER NOT NULL REFERENCES vehicles,
  fleet_id INTEGER NOT NULL, fleet_name TEXT NOT NULL, departure_point_id INTEGER NOT NULL, departure_point_name TEXT NOT NULL, arrival_point_id INTEGER NOT NULL, arrival_point_name TEXT NOT NULL,
  route_template_id INTEGER NOT NULL, route_template_name TEXT NOT NULL, trip_type_id INTEGER NOT NULL, trip_type_name TEXT NOT NULL, operation_type_id INTEGER NOT NULL, operation_type_name TEXT NOT NULL,
  operating_status_id INTEGER NOT NULL REFERENCES operating_statuses, executing_status_id INTEGER NOT NULL, executing_status_name TEXT NOT NULL,
  programmed_departure TEXT NOT NULL, programmed_arrival TEXT NOT NULL, real_departure TEXT, real_arrival TEXT, timespan_minutes INTEGER NOT NULL, device_id TEXT, is_gps_mobile INTEGER NOT NULL, extended_info TEXT);
CREATE TABLE trip_scales (trip_id INTEGER NOT NULL REFERENCES trips, check_point_id INTEGER NOT NULL, scale_order INTEGER NOT NULL, check_point_name TEXT NOT NULL, latitude REAL NOT NULL, longitude REAL NOT NULL,
  programmed_arrival TEXT, programmed_departure TEXT, real_arrival TEXT, real_departure TEXT, operating_status_id INTEGER NOT NULL, executing_status_id INTEGER NOT NULL, executing_status_name TEXT NOT NULL,
  PRIMARY KEY (trip_id, check_point_id));
CREATE TABLE app_settings (application_id INTEGER NOT NULL, setting_id INTEGER NOT NULL, setting_name TEXT NOT NULL, setting_value TEXT NOT NULL, PRIMARY KEY (application_id, setting_id));
CREATE TABLE logistic_event_types (event_type_id INTEGER NOT NULL, event_type_name TEXT NOT NULL, max_allowed_duration INTEGER NOT NULL, operation_type_id INTEGER NOT NULL, operation_type_name TEXT NOT NULL, description TEXT NOT NULL, is_unique_by_trip INTEGER NOT NULL, PRIMARY KEY (event_type_id, operation_type_id));
CREATE TABLE forms (form_id INTEGER PRIMARY KEY, application_id INTEGER NOT NULL, customer_id INTEGER NOT NULL, name TEXT NOT NULL, title TEXT NOT NULL, description TEXT NOT NULL, queryable INTEGER NOT NULL, storage_table_name TEXT NOT NULL);
CREATE TABLE user_forms (user_name TEXT NOT NULL, form_id INTEGER NOT NULL REFERENCES forms, PRIMARY KEY (user_name, form_id));
CREATE TABLE form_fields (field_id INTEGER PRIMARY KEY, form_id INTEGER NOT NULL REFERENCES forms, field_name TEXT NOT NULL, field_display_name TEXT NOT NULL, description TEXT NOT NULL, data_type_id INTEGER NOT NULL, is_required INTEGER NOT NULL, input_enabled INTEGER NOT NULL, default_value TEXT, min_value TEXT, max_value TEXT);
CREATE TABLE list_items (field_id INTEGER NOT NULL REFERENCES form_fields, item_key INTEGER NOT NULL, item_value TEXT NOT NULL, PRIMARY KEY (field_id, item_key));
CREATE TABLE event_types (event_type_id INTEGER PRIMARY KEY, name TEXT NOT NULL, description TEXT NOT NULL, icon_name TEXT NOT NULL);
CREATE TABLE icons (icon_name TEXT PRIMARY KEY, png_base64 TEXT NOT NULL);
CREATE TABLE modem_event_mappings (modem_model_id INTEGER NOT NULL, alias TEXT NOT NULL, event_mapping_id INTEGER NOT NULL, event_type_id INTEGER NOT NULL, event_type_name TEXT NOT NULL, PRIMARY KEY (modem_model_id, event_mapping_id));
CREATE TABLE route_points (template_id INTEGER NOT NULL, seq INTEGER NOT NULL, check_point_id INTEGER NOT NULL, name TEXT NOT NULL, longitude REAL NOT NULL, latitude REAL NOT NULL, radius INTEGER NOT NULL, PRIMARY KEY (template_id, seq));
-- Routegram features: geometry_type is Point, Polygon or Linestring; coordinates are GeoJSON [lon, lat].
CREATE TABLE checkpoints (check_point_id INTEGER PRIMARY KEY, template_id INTEGER NOT NULL, name TEXT NOT NULL, color TEXT NOT NULL, icon_name TEXT NOT NULL, radius INTEGER NOT NULL, check_point_type_id INTEGER NOT NULL, geometry_type TEXT NOT NULL, coordinates TEXT NOT NULL);

-- What the app sends.
CREATE TABLE form_data (form_id INTEGER NOT NULL, partition_key TEXT NOT NULL, row_key TEXT NOT NULL, user_name TEXT NOT NULL, json_form_data TEXT NOT NULL, received_utc TEXT NOT NULL, PRIMARY KEY (form_id, partition_key, row_key));
CREATE TABLE trip_news (user_name TEXT NOT NULL, date_time_ticks TEXT NOT NULL, save_date TEXT NOT NULL, event_type_id INTEGER NOT NULL, event_value TEXT, event_detail TEXT, vehicle_name TEXT, received_utc TEXT NOT NULL, PRIMARY KEY (user_name, date_time_ticks));
CREATE TABLE logistic_event_logs (trip_id INTEGER NOT NULL, event_type_id INTEGER NOT NULL, created_date_utc TEXT NOT NULL, start_time TEXT NOT NULL, end_time TEXT, comment TEXT, latitude REAL, longitude REAL, status_code INTEGER NOT NULL, user_name TEXT NOT NULL, received_utc TEXT NOT NULL, PRIMARY KEY (trip_id, event_type_id, created_date_utc));
CREATE TABLE driver_work_time (id INTEGER PRIMARY KEY AUTOINCREMENT, driver_id INTEGER NOT NULL, driver_full_name TEXT, identification TEXT, work_date_time TEXT NOT NULL, action_type INTEGER NOT NULL, latitude REAL, longitude REAL, altitude REAL, comment TEXT, save_date TEXT NOT NULL, received_utc TEXT NOT NULL);
CREATE TABLE devices (imei TEXT PRIMARY KEY, vehicle_id INTEGER NOT NULL REFERENCES vehicles, user_name TEXT NOT NULL, registered_utc TEXT NOT NULL);
CREATE TABLE frames (imei TEXT NOT NULL, location_frame_id TEXT NOT NULL, vehicle_id INTEGER NOT NULL, event_type_code TEXT, date_time_utc TEXT NOT NULL, gps_status INTEGER NOT NULL, latitude REAL NOT NULL, longitude REAL NOT NULL, address TEXT,
  altitude INTEGER NOT NULL, speed INTEGER NOT NULL, odometer REAL NOT NULL, heading INTEGER NOT NULL, engine_status INTEGER NOT NULL, extended_info TEXT, received_utc TEXT NOT NULL, PRIMARY KEY (imei, location_frame_id));
CREATE INDEX frames_vehicle_time ON frames (vehicle_id, date_time_utc);
CREATE TABLE habeas_log (id INTEGER PRIMARY KEY AUTOINCREMENT, user_name TEXT NOT NULL, device_id TEXT, application_id INTEGER NOT NULL, accepted_utc TEXT NOT NULL);

INSERT INTO users VALUES ('1010', 'conductor1010', 1, 11), ('2020', 'conductor2020', 1, 11), ('3030', 'conductor3030', 0, 11);
INSERT INTO drivers VALUES
  (10, '1010', 'Ana', 'Rojas', 'ana.rojas@transportes.example', '6018881010', '3008881010', 1, 1),
  (20, '2020', 'Luis', 'Gómez', 'luis.gomez@transportes.example', '6018882020', '3008882020', 1, 1),
  (30, '3030', 'Marta', 'Díaz', 'marta.diaz@transportes.example', '6018883030', '3008883030', 1, 0);
INSERT INTO user_modules VALUES
  ('1010', 106, 'Viajes', 'Trips'), ('1010', 110, 'Captura de datos', 'Forms'),
  ('2020', 106, 'Viajes', 'Trips'), ('2020', 110, 'Captura de datos', 'Forms');
INSERT INTO vehicles VALUES
  (501, 'ABC501', 'ABC501', 30, 120000, 80, 1, 'Flota Norte'),
  (502, 'ABC502', 'ABC502', 30, 98000, 80, 1, 'Flota Norte'),
  (503, 'ABC503', 'ABC503', 60, 45000, 90, 2, 'Flota Sur');
INSERT INTO operating_statuses VALUES (1, 'Programado'), (2, 'En ejecución'), (3, 'Cancelado'), (4, 'Finalizado');

-- Trips: 1001 and 1002 today and 1003 yesterday (finished) for driver 1010, 2001 today for driver 2020.
INSERT INTO trips VALUES
  (1001, 'Recolección Ruta Norte - mañana', 'RN-1001', 10, 501, 1, 'Flota Norte', 3001, 'Finca La Esperanza', 3004, 'Planta Ubaté', 7001, 'Ruta Norte', 1, 'Recolección', 1, 'Recolección de leche',
   1, 1, 'A tiempo', strftime('%Y-%m-%dT08:00:00', 'now', 'localtime'), strftime('%Y-%m-%dT12:00:00', 'now', 'localtime'), NULL, NULL, 5, '', 1,
   '[{"FieldId":1,"TripCustomFieldName":"Capacidad del tanque","FieldValue":"12000 L"}]'),
  (1002, 'Recolección Ruta Sur - tarde', 'RS-1002', 10, 501, 1, 'Flota Norte', 3011, 'Finca Los Pinos', 3004, 'Planta Ubaté', 7002, 'Ruta Sur', 1, 'Recolección', 1, 'Recolección de leche',
   1, 1, 'A tiempo', strftime('%Y-%m-%dT14:00:00', 'now', 'localtime'), strftime('%Y-%m-%dT18:00:00', 'now', 'localtime'), NULL, NULL, 5, '', 1, NULL),
  (1003, 'Recolección Ruta Norte - ayer', 'RN-1003', 10, 501, 1, 'Flota Norte', 3001, 'Finca La Esperanza', 3004, 'Planta Ubaté', 7001, 'Ruta Norte', 1, 'Recolección', 1, 'Recolección de leche',
   4, 1, 'A tiempo', strftime('%Y-%m-%dT08:00:00', 'now', 'localtime', '-1 day'), strftime('%Y-%m-%dT12:00:00', 'now', 'localtime', '-1 day'),
   strftime('%Y-%m-%dT08:05:00', 'now', 'localtime', '-1 day'), strftime('%Y-%m-%dT11:50:00', 'now', 'localtime', '-1 day'), 5, '', 1, NULL),
  (2001, 'Recolección Ruta Sur - mañana', 'RS-2001', 20, 502, 1, 'Flota Norte', 3011, 'Finca Los Pinos', 3004, 'Planta Ubaté', 7002, 'Ruta Sur', 1, 'Recolección', 1, 'Recolección de leche',
   1, 1, 'A tiempo', strftime('%Y-%m-%dT09:00:00', 'now', 'localtime'), strftime('%Y-%m-%dT13:00:00', 'now', 'localtime'), NULL, NULL, 5, '', 1, NULL);

CREATE TEMP TABLE stops (template_id INTEGER, scale_order INTEGER, check_point_id INTEGER, name TEXT, latitude REAL, longitude REAL, arrival_minutes INTEGER);
INSERT INTO stops VALUES
  (7001, 1, 3001, 'Finca La Esperanza', 5.3201, -73.8052, 30), (7001, 2, 3002, 'Finca El Roble', 5.3412, -73.7864, 90),
  (7001, 3, 3003, 'Hacienda San José', 5.3627, -73.7689, 150), (7001, 4, 3004, 'Planta Ubaté', 5.3075, -73.8150, 220),
  (7002, 1, 3011, 'Finca Los Pinos', 5.2810, -73.8302, 30), (7002, 2, 3012, 'Finca Santa Rosa', 5.2603, -73.8467, 100),
  (7002, 3, 3004, 'Planta Ubaté', 5.3075, -73.8150, 220);
INSERT INTO trip_scales
  SELECT t.trip_id, s.check_point_id, s.scale_order, s.name, s.latitude, s.longitude,
         strftime('%Y-%m-%dT%H:%M:%S', t.programmed_departure, '+' || s.arrival_minutes || ' minutes'),
         strftime('%Y-%m-%dT%H:%M:%S', t.programmed_departure, '+' || (s.arrival_minutes + 20) || ' minutes'),
         CASE WHEN t.operating_status_id = 4 THEN strftime('%Y-%m-%dT%H:%M:%S', t.real_departure, '+' || s.arrival_minutes || ' minutes') END,
         CASE WHEN t.operating_status_id = 4 THEN strftime('%Y-%m-%dT%H:%M:%S', t.real_departure, '+' || (s.arrival_minutes + 15) || ' minutes') END,
         CASE WHEN t.operating_status_id = 4 THEN 4 ELSE 1 END,
         CASE WHEN t.operating_status_id = 4 THEN 4 ELSE 1 END, CASE WHEN t.operating_status_id = 4 THEN 'Retrasada' ELSE 'Pendiente' END
  FROM trips t JOIN stops s ON s.template_id = t.route_template_id;
INSERT INTO route_points SELECT template_id, scale_order * 10, check_point_id, name, longitude, latitude, 150 FROM stops;
INSERT INTO route_points VALUES
  (7001, 15, 0, 'Vía Ubaté - Carmen de Carupa', -73.7950, 5.3310, 0), (7001, 25, 0, 'Vía Sutatausa', -73.7771, 5.3520, 0),
  (7002, 15, 0, 'Vía Ubaté - Lenguazaque', -73.8390, 5.2700, 0);
DROP TABLE stops;

-- Frames of yesterday's trip 1003 (vehicle 501), in UTC, for its summary.
INSERT INTO frames (imei, location_frame_id, vehicle_id, event_type_code, date_time_utc, gps_status, latitude, longitude, address, altitude, speed, odometer, heading, engine_status, extended_info, received_utc)
  SELECT '358240051111110', 'seed-' || n, 501, code, strftime('%Y-%m-%dT%H:%M:%S', 'now', 'localtime', 'start of day', '-1 day', '+' || seconds || ' seconds', 'utc'),
         1, latitude, longitude, '', 2560, speed, 120000 + n * 4000, 45, engine, '', strftime('%Y-%m-%dT%H:%M:%S', 'now')
  FROM (SELECT 1 n, '69' code, 29100 seconds, 5.3075 latitude, -73.8150 longitude, 0 speed, 1 engine
        UNION ALL SELECT 2, '03', 29105, 5.3078, -73.8147, 25, 1
        UNION ALL SELECT 3, '03', 29110, 5.3082, -73.8143, 45, 1
        UNION ALL SELECT 4, '03', 30000, 5.3201, -73.8052, 50, 1
        UNION ALL SELECT 5, '03', 31200, 5.3412, -73.7864, 60, 1
        UNION ALL SELECT 6, '03', 32400, 5.3520, -73.7771, 95, 1
        UNION ALL SELECT 7, '03', 32408, 5.3523, -73.7768, 20, 1
        UNION ALL SELECT 8, '03', 33000, 5.3627, -73.7689, 0, 1
        UNION ALL SELECT 9, '03', 36000, 5.3310, -73.7950, 30, 1
        UNION ALL SELECT 10, '70', 42600, 5.3075, -73.8150, 0, 0);

INSERT INTO app_settings VALUES
  (11, 1, 'TripTrackerRefreshTimespanHours', '4'),
  (11, 2, 'TripTrackerOldDataExpirationHours', '48'),
  (11, 3, 'DriverTripsBackDaysQuantity', '2'),
  (11, 4, 'DriverTripsNextDaysQuantity', '2'),
  (11, 5, 'DeviceLocationUpdateTimespanMinutes', '1'),
  (11, 6, 'SharedStorageAccountName', 'prisarixmobile'),
  (11, 7, 'BlobRootPathTemplate', 'http://routes-api.example/blob/{0}'),
  (11, 8, 'LogisticsEventsEnabled', '1'),
  (11, 9, 'RoutegramModuleEnable', '1'),
  (11, 10, 'HabeasDataValidationEnabled', '1'),
  (11, 11, 'HabeasDataAgreementAccepted', '0'),
  (11, 12, 'TermsConditionsPageURL', 'https://terms.example/privacy/terms.html'),
  (11, 13, 'ApplicationDateTimeOffset', '-5'),
  (11, 14, 'MapViewCenterPoint', 'POINT (-73.8150 5.3075)'),
  (11, 15, 'AnticipationStartTrackingTime', '15'),
  (11, 16, 'TrackingEndingLaterTime', '30'),
  (11, 17, 'TrackingEndingLaterTimeFinished', '10');

INSERT INTO logistic_event_types VALUES
  (1, 'Cargue', 60, 1, 'Recolección de leche', 'Cargue de leche en finca', 0),
  (2, 'Espera en finca', 30, 1, 'Recolección de leche', 'Espera para el ordeño o el acceso', 0),
  (3, 'Pesaje', 20, 1, 'Recolección de leche', 'Pesaje en báscula', 1),
  (4, 'Descargue', 45, 1, 'Recolección de leche', 'Descargue en planta', 1);

INSERT INTO event_types VALUES
  (21, 'Accidente', 'Accidente en la vía', 'accidente.png'),
  (22, 'Falla mecánica', 'Falla mecánica del vehículo', 'falla_mecanica.png'),
  (23, 'Tráfico pesado', 'Congestión o cierre de vía', 'trafico.png'),
  (24, 'Clima adverso', 'Lluvia, niebla o derrumbe', 'clima.png'),
  (25, 'Otro', 'Otra novedad del viaje', 'otro.png');

INSERT INTO forms VALUES
  (1, 11, 1, 'MilkCollect', 'Recolección de leche', 'Recolección de leche por finca del viaje', 1, 'MilkCollection'),
  (7, 11, 1, 'PreTripReview', 'Revisión previa al viaje', 'Revisión del viaje antes de salir', 0, 'PreTripReview'),
  (9, 11, 1, 'PickingMilk', 'Recolección de leche por tanque', 'Recolección de leche por finca y tanque', 1, 'PickingMilk'),
  (10, 11, 1, 'WzPickingMilk', 'Recolección de leche en finca', 'Recolección de leche por finca', 1, 'WzPickingMilk'),
  (11, 11, 1, 'PreOperationalVehicle', 'Preoperacional del vehículo', 'Inspección preoperacional del vehículo', 1, 'PreOperational'),
  (13, 11, 1, 'DeliveryTest', 'Prueba de entrega', 'Prueba de entrega con fotos', 1, 'DeliveryTest'),
  (15, 11, 1, 'PreoperationalCheckup', 'Chequeo preoperacional', 'Chequeo preoperacional de vehículo y remolque', 1, 'PreOperationalFormT1'),
  (16, 11, 1, 'ServiceTest', 'Prueba de servicio', 'Prueba de servicio en punto de entrega', 1, 'ServiceTest'),
  (17, 11, 1, 'PreoperationalCheckupT2', 'Chequeo preoperacional T2', 'Chequeo preoperacional de vehículo liviano', 1, 'PreOperationalFormT2'),
  (19, 11, 1, 'VehicleAssignment', 'Asignación de vehículo', 'Asignación de vehículo a conductor', 1, 'VehicleAssignment'),
  (21, 11, 1, 'PreoperationalCheckupT3', 'Chequeo preoperacional T3', 'Chequeo preoperacional por turno', 1, 'PreOperationalFormT3'),
  (22, 11, 1, 'DriverWorkTime', 'Jornada laboral', 'Inicio y fin de la jornada del conductor', 1, 'DriverWorkTime'),
  (23, 11, 1, 'MaintenanceRegister', 'Registro de mantenimiento', 'Registro de mantenimiento con fotos', 1, 'MaintenanceRegister');
INSERT INTO user_forms SELECT '1010', form_id FROM forms;
INSERT INTO user_forms VALUES ('2020', 1), ('2020', 7), ('2020', 15), ('2020', 22);

-- List fields (data type 9) with the field ids the app uses; items are "Text-Aux1-Aux2".
INSERT INTO form_fields VALUES
  (167, 1, 'Estate', 'Finca', 'Finca de la recolección (aux: litros promedio)', 9, 1, 1, NULL, NULL, NULL),
  (507, 9, 'Route', 'Ruta', 'Ruta (clave: plantilla de ruta)', 9, 1, 1, NULL, NULL, NULL),
  (515, 9, 'Estate', 'Finca', 'Finca (aux: clave de firma de cuatro dígitos, código)', 9, 1, 1, NULL, NULL, NULL),
  (516, 9, 'Tank', 'Tanque', 'Tanque (aux: finca)', 9, 1, 1, NULL, NULL, NULL),
  (543, 9, 'Vehicle', 'Vehículo', 'Vehículo (clave: vehículo; aux: nombre interno)', 9, 1, 1, NULL, NULL, NULL),
  (107, 10, 'Estate', 'Finca', 'Finca de la recolección', 9, 1, 1, NULL, NULL, NULL),
  (374, 15, 'Vehicle', 'Vehículo', 'Placa del vehículo', 9, 1, 1, NULL, NULL, NULL),
  (375, 15, 'Trailer', 'Remolque', 'Placa del remolque', 9, 1, 1, NULL, NULL, NULL),
  (477, 16, 'ServiceType', 'Tipo de servicio', 'Tipo de servicio', 9, 1, 1, NULL, NULL, NULL),
  (663, 16, 'OperationalNews', 'Novedad operativa', 'Novedad operativa', 9, 0, 1, NULL, NULL, NULL),
  (607, 17, 'Vehicle', 'Vehículo', 'Placa del vehículo', 9, 1, 1, NULL, NULL, NULL),
  (696, 19, 'Vehicle', 'Vehículo', 'Vehículo asignado', 9, 1, 1, NULL, NULL, NULL),
  (699, 19, 'Driver', 'Conductor', 'Conductor (aux: identificación)', 9, 1, 1, NULL, NULL, NULL),
  (703, 19, 'AssignmentReason', 'Motivo', 'Motivo de la asignación', 9, 1, 1, NULL, NULL, NULL),
  (1099, 21, 'Turn', 'Turno', 'Turno (aux: horario)', 9, 1, 1, NULL, NULL, NULL),
  (1102, 21, 'Vehicle', 'Vehículo', 'Placa del vehículo', 9, 1, 1, NULL, NULL, NULL);
INSERT INTO list_items VALUES
  (167, 3001, 'Finca La Esperanza-850'), (167, 3002, 'Finca El Roble-620'), (167, 3003, 'Hacienda San José-1200'),
  (167, 3011, 'Finca Los Pinos-540'), (167, 3012, 'Finca Santa Rosa-700'),
  (107, 3001, 'Finca La Esperanza'), (107, 3002, 'Finca El Roble'), (107, 3003, 'Hacienda San José'), (107, 3011, 'Finca Los Pinos'), (107, 3012, 'Finca Santa Rosa'),
  (507, 7001, 'RN-01'), (507, 7002, 'RS-02'),
  (515, 3001, 'Finca La Esperanza-4821-101'), (515, 3002, 'Finca El Roble-3907-102'),
  (515, 3003, 'Hacienda San José-5164-103'), (515, 3011, 'Finca Los Pinos-2735-111'),
  (516, 1, 'Tanque 1*2000 L-Finca La Esperanza'), (516, 2, 'Tanque 2*1500 L-Finca La Esperanza'), (516, 3, 'Tanque 1*1800 L-Finca El Roble'),
  (516, 4, 'Tanque 1*3000 L-Hacienda San José'), (516, 5, 'Tanque 1*1200 L-Finca Los Pinos'),
  (543, 501, 'ABC501-V501'), (543, 502, 'ABC502-V502'), (543, 503, 'ABC503-V503'),
  (374, 501, 'ABC501-Tractocamión 501'), (374, 502, 'ABC502-Tractocamión 502'), (374, 503, 'ABC503-Camión 503'),
  (375, 801, 'RMQ801-Remolque tanque 801'), (375, 802, 'RMQ802-Remolque tanque 802'),
  (477, 1, 'Servicio completo'), (477, 2, 'Servicio parcial'), (477, 3, 'Servicio no prestado'),
  (663, 1, 'Sin novedad'), (663, 2, 'Cliente ausente'), (663, 3, 'Dirección errada'),
  (607, 501, 'ABC501-Tractocamión 501'), (607, 502, 'ABC502-Tractocamión 502'), (607, 503, 'ABC503-Camión 503'),
  (696, 501, 'ABC501-Tractocamión 501'), (696, 502, 'ABC502-Tractocamión 502'), (696, 503, 'ABC503-Camión 503'),
  (699, 10, 'Ana Rojas-1010'), (699, 20, 'Luis Gómez-2020'),
  (703, 1, 'Inicio de turno'), (703, 2, 'Cambio de vehículo'), (703, 3, 'Vehículo en mantenimiento'),
  (1099, 1, 'Mañana-06:00 a 14:00'), (1099, 2, 'Tarde-14:00 a 22:00'), (1099, 3, 'Noche-22:00 a 06:00'),
  (1102, 501, 'ABC501-Tractocamión 501'), (1102, 502, 'ABC502-Tractocamión 502'), (1102, 503, 'ABC503-Camión 503');

INSERT INTO modem_event_mappings VALUES
  (12, '03', 116, 3, 'Periódico - Vehículo en Movimiento'),
  (12, '08', 166, 8, 'Botón de Emergencia'),
  (12, '19', 180, 19, 'Batería baja'),
  (12, '04', 405, 59, 'Interrupción abrupta de rastreo'),
  (12, '05', 406, 60, 'Cierre de Sesión Durante Rastreo'),
  (12, '69', 178, 69, 'Inicio de Rastreo Movil'),
  (12, '70', 179, 70, 'Fin de Rastreo Movil'),
  (12, '06', 495, 18, 'Desconexión de energía'),
  (12, '07', 496, 43, 'Conexión de energía'),
  (12, '118', 497, 118, 'GPS apagado'),
  (12, '139', 498, 139, 'Reporte de operación sin novedad');

INSERT INTO checkpoints VALUES
  (1, 7001, 'Finca La Esperanza', '#2E8B57', 'farm.png', 100, 1, 'Point', '[-73.8052, 5.3201]'),
  (2, 7001, 'Finca El Roble', '#2E8B57', 'farm.png', 100, 1, 'Point', '[-73.7864, 5.3412]'),
  (3, 7001, 'Hacienda San José', '#2E8B57', 'farm.png', 100, 1, 'Point', '[-73.7689, 5.3627]'),
  (4, 7001, 'Planta Ubaté', '#2585F4', 'plant.png', 150, 1, 'Point', '[-73.8150, 5.3075]'),
  (5, 7001, 'Patio de la planta', '#2585F4', 'plant.png', 0, 2, 'Polygon', '[[[-73.8160, 5.3068], [-73.8140, 5.3068], [-73.8140, 5.3082], [-73.8160, 5.3082], [-73.8160, 5.3068]]]'),
  (6, 7001, 'Ruta Norte', '#FF8C00', 'farm.png', 0, 3, 'Linestring', '[[-73.8150, 5.3075], [-73.8052, 5.3201], [-73.7950, 5.3310], [-73.7864, 5.3412], [-73.7771, 5.3520], [-73.7689, 5.3627]]'),
  (7, 7002, 'Finca Los Pinos', '#2E8B57', 'farm.png', 100, 1, 'Point', '[-73.8302, 5.2810]'),
  (8, 7002, 'Finca Santa Rosa', '#2E8B57', 'farm.png', 100, 1, 'Point', '[-73.8467, 5.2603]'),
  (9, 7002, 'Planta Ubaté', '#2585F4', 'plant.png', 150, 1, 'Point', '[-73.8150, 5.3075]'),
  (10, 7002, 'Ruta Sur', '#FF8C00', 'farm.png', 0, 3, 'Linestring', '[[-73.8150, 5.3075], [-73.8302, 5.2810], [-73.8390, 5.2700], [-73.8467, 5.2603]]');

INSERT INTO icons VALUES
  ('farm.png', 'iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFklEQVR42mPQ6w4nCTGMahjVMHw1AABycBAQhz2mEAAAAABJRU5ErkJggg=='),
  ('plant.png', 'iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFklEQVR42mNQbf1CEmIY1TCqYfhqAABJJ54Q19LXbwAAAABJRU5ErkJggg=='),
  ('accidente.png', 'iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFklEQVR42mO4I2JDEmIY1TCqYfhqAAAeBCwQ81sZJgAAAABJRU5ErkJggg=='),
  ('falla_mecanica.png', 'iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFklEQVR42mP438NAEmIY1TCqYfhqAAD9g4sQPh6xkwAAAABJRU5ErkJggg=='),
  ('trafico.png', 'iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFklEQVR42mP4f52BJMQwqmFUw/DVAADcQNYQAY29EwAAAABJRU5ErkJggg=='),
  ('clima.png', 'iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFklEQVR42mNwa9pCEmIY1TCqYfhqAACXG3wQdqkQfwAAAABJRU5ErkJggg=='),
  ('otro.png', 'iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFElEQVR42mNoIBEwjGoY1TB8NQAAJYSAELxv8c8AAAAASUVORK5CYII=');
