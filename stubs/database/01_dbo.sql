-- STAND-IN for the production SQL Server database (see run.sh): its dbo schema's functions.

CREATE OR REPLACE FUNCTION dbo.GetLocationWiseDateTime(nLocationNo INT, dDate DATETIME) RETURNS DATETIME
RETURN dDate;
