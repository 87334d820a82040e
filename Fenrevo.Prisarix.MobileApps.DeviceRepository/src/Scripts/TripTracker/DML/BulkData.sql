-- Datos iniciales de la base principal. La primera variable de entorno es la version de la aplicacion:
-- SplashActivity la toma por su posicion y la actualiza despues de cargar los datos.
INSERT INTO EnvironmentVariable (VariableKey, VariableValue) VALUES ('AppVersion', '0');
