/*
 * Loads error code and description pairs from the T_Error table of a local SQLite file into a
 * hashtable the first time any lookup runs, then answers every later lookup from memory. Instancia
 * lazily creates the single shared instance, and ErrorDesc reads through it, returning "Error no
 * definido" for unknown codes.
 */
using System;
using System.Data;

using System.Data.SQLite;

namespace Error
{
	/// <summary>
	/// Descripción breve de clsTypeError.
	/// </summary>
	public class clsTypeError
	{	
		private static clsTypeError objErrores;

		System.Collections.Hashtable arrErrores = new System.Collections.Hashtable();	
		
		private clsTypeError()
		{
			DataSet dsErrores = new DataSet();

			long lngCodigo = 0;
			string strDesc = null;
			System.Data.SQLite.SQLiteCommand objCommand = null;
			System.Data.SQLite.SQLiteConnection objConnection = null;
			SQLiteDataReader dtrRegistro = null;

			try
			{				
				objConnection = new System.Data.SQLite.SQLiteConnection();
				objConnection.ConnectionString = @"Data Source=.\_db.s3db;Version=3;";
				objConnection.Open();
				objCommand = objConnection.CreateCommand();
				// Cadena SQL para recuperar los Item
				objCommand.CommandText = "SELECT ErrorCodigo, ErrorDesc FROM T_Error";

				dtrRegistro = objCommand.ExecuteReader();
				
				while (dtrRegistro.Read())
				{
					lngCodigo = dtrRegistro.GetInt64(0);
					strDesc = dtrRegistro.GetString(1);			
					// Hashtable.Add throws on a duplicate code, and the empty catch then ends
					// loading, keeping only the rows read so far.
					arrErrores.Add(lngCodigo, strDesc);									
				}

				objCommand.Dispose();
				objConnection.Close();				
			}
			catch (Exception)
			{
			}
			finally
			{
				// The reader, command and connection are closed whether or not loading succeeds.
				if (dtrRegistro != null) dtrRegistro.Dispose();
				if (objCommand != null) objCommand.Dispose();
				if (objConnection != null) objConnection.Dispose();
			}
		}

		public static clsTypeError Instancia()
		{
			// Once built, the instance is reused, so rows added to T_Error later are never seen.
			if (objErrores == null) objErrores = new clsTypeError();
			return objErrores;
		}

		/// <summary>
		/// Keys are stored as boxed long values, so the lookup takes a long to match them.
		/// </summary>
		public static string ErrorDesc(long intErrorID)	
		{
			object objTemp;
			string strError;

			//Obtenemos el tipo de error
			objTemp = Instancia().arrErrores[intErrorID];			
			strError = "Error no definido";

			if (objTemp != null)	
			{
				strError = (string)objTemp;
			}

			return strError;
		}
	}
}
