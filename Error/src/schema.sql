-- The error log's database, ".\_db.s3db" where the program runs: the texts of the error codes
-- (clsTypeError) and the errors logged (clsError).
CREATE TABLE T_Error (
    ErrorCodigo INTEGER PRIMARY KEY,
    ErrorDesc TEXT NOT NULL
);

CREATE TABLE T_LogErrores (
    LogFuente TEXT,
    CodigoError INTEGER,
    LogDesc TEXT,
    LogDesc2 TEXT,
    LogFecha TEXT
);
