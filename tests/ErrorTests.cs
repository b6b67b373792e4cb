/*
 * Checks the error log against a SQLite database file that is rebuilt once for the whole class.
 * The static constructor deletes the file, runs schema.sql from the test assembly's folder and
 * seeds one error code. One test then looks for the row that a clsError writes to T_LogErrores,
 * and the other checks the code-to-text lookup through clsTypeError. Both tests rely on the static
 * constructor having run first, which happens before the first test instance is created.
 */
using System.Data.SQLite;
using System.IO;
using Error;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The error log on its database, ".\_db.s3db" in the current directory, made afresh from the
    /// schema, with one known error code, before clsTypeError first loads it.
    /// </summary>
    public class ErrorTests
    {
        /// <summary>
        /// The data source is relative, so it resolves against the process's current directory, the
        /// same path the static constructor deletes.
        /// </summary>
        private const string Conexion = @"Data Source=.\_db.s3db;Version=3;";

        /// <summary>
        /// Deleting the file first means rows from an earlier run cannot break the single-row check
        /// in UnErrorQuedaEnTLogErrores.
        /// </summary>
        static ErrorTests()
        {
            File.Delete(@".\_db.s3db");
            using (SQLiteConnection conexion = new SQLiteConnection(Conexion))
            {
                conexion.Open();
                SQLiteCommand orden = conexion.CreateCommand();
                // schema.sql is read from beside the test assembly, not from the current directory
                // where the database file goes.
                orden.CommandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(ErrorTests).Assembly.Location), "schema.sql"));
                orden.ExecuteNonQuery();
                // The same command object is reused, and its parameters are added only after the
                // schema script has run, so the script executes without any.
                orden.CommandText = "INSERT INTO T_Error (ErrorCodigo, ErrorDesc) VALUES (@codigo, @desc)";
                orden.Parameters.AddWithValue("@codigo", 1001);
                orden.Parameters.AddWithValue("@desc", "Tarjeta no encontrada");
                orden.ExecuteNonQuery();
            }
        }

        [Fact]
        public void UnErrorQuedaEnTLogErrores()
        {
            // The constructor alone writes the log row, and the object is not kept.
            new clsError("ErrorTests", 42, "Clave 'A' errónea", "Sector 3");

            using (SQLiteConnection conexion = new SQLiteConnection(Conexion))
            {
                conexion.Open();
                SQLiteCommand orden = conexion.CreateCommand();
                orden.CommandText = "SELECT CodigoError, LogDesc, LogDesc2, LogFecha FROM T_LogErrores WHERE LogFuente = @fuente";
                orden.Parameters.AddWithValue("@fuente", "ErrorTests");
                using (SQLiteDataReader fila = orden.ExecuteReader())
                {
                    Assert.True(fila.Read());
                    Assert.Equal(42, fila.GetInt32(0));
                    // The expected description has no quotes around A, so the logged text is the
                    // input with its single quotes removed.
                    Assert.Equal("Clave A errónea", fila.GetString(1));
                    Assert.Equal("Sector 3", fila.GetString(2));
                    // Only the presence of a date is checked, since its value depends on the
                    // clock.
                    Assert.NotEmpty(fila.GetString(3));
                    // A second row for this source would fail here, so the constructor must log
                    // exactly once.
                    Assert.False(fila.Read());
                }
            }
        }

        [Fact]
        public void ErrorDescDaElTextoDeUnCodigoConocido()
        {
            Assert.Equal("Tarjeta no encontrada", clsTypeError.ErrorDesc(1001));
            // 1002 is not in T_Error, so the lookup gives a fixed text instead of failing.
            Assert.Equal("Error no definido", clsTypeError.ErrorDesc(1002));
        }
    }
}
