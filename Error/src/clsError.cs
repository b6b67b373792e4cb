using System;

namespace Error
{
	/// <summary>
	/// Descripción breve de clsError.
	/// </summary>
	public class clsError
	{
		private string ErrorFuente;
		private int	ErrorTipo;
		private int ErrorCodigo;
		private string ErrorDesc;
		private string ErrorDesc2;
		private string ErrorParam1;
		/// <summary>
		/// Añadir un error a la aplicacion
		/// </summary>
		/// <param name="strFuente">Nombre del método donde se ha producido el error</param>
		/// <param name="intCodigo">Código asignado al error</param>
		/// <param name="strDesc">Descripción del error</param>
		/// <param name="strDesc2">Descripción adicional del error</param>
		public clsError(string strFuente, int intCodigo, string strDesc,string strDesc2)
		{
			ErrorFuente = strFuente;
			ErrorCodigo = intCodigo;
			// Single quotes are stripped from both descriptions; a null description throws here
			// before anything is logged.
			ErrorDesc	= strDesc.Replace("'", "");
			ErrorDesc2 = strDesc2.Replace("'","");
			guardarBBDD();
		}
		
		public string Fuente
		{
			get { return ErrorFuente; }
			set { ErrorFuente = value; }
		}

		public int Tipo
		{
			get { return ErrorTipo;}
		}

		public int Codigo
		{
			get { return ErrorCodigo; }
		}

		public string Desc
		{
			get { return ErrorDesc; }
		}

		public string Desc2
		{
			get { return ErrorDesc2; }
		}


		public string Campo
		{
			get { return ErrorParam1; }
		}

		public void Dispose()
		{
			ErrorTipo = 0;
			ErrorCodigo = 0;
			ErrorDesc = "";			
			ErrorParam1 = "";
		}
		/// <summary>
		/// Returns false on any failure without reporting it; the constructor ignores the result.
		/// The connection is closed whether or not the insert succeeds.
		/// </summary>
		private bool guardarBBDD()
		{
			System.Data.SQLite.SQLiteCommand objCommand=null;
			System.Data.SQLite.SQLiteConnection objConnection = null;
			try
			{
				objConnection = new System.Data.SQLite.SQLiteConnection();
				objConnection.ConnectionString = @"Data Source=.\_db.s3db;Version=3;";
				objConnection.Open();
				objCommand = objConnection.CreateCommand();
				objCommand.CommandText = "INSERT INTO T_LogErrores (LogFuente,CodigoError,LogDesc,LogDesc2,LogFecha) VALUES (@Fuente,@Codigo,@Desc,@Desc2,@Fecha)";
				objCommand.Parameters.AddWithValue("@Fuente", ErrorFuente ?? "");
				objCommand.Parameters.AddWithValue("@Codigo", Codigo);
				objCommand.Parameters.AddWithValue("@Desc", Desc ?? "");
				objCommand.Parameters.AddWithValue("@Desc2", Desc2 ?? "");
				// Timestamp stored as text in the current culture's format, so ordering and
				// parsing depend on machine settings.
				objCommand.Parameters.AddWithValue("@Fecha", System.DateTime.Now.ToString());

				objCommand.ExecuteNonQuery();
				objCommand.Dispose();

				objConnection.Close();
				return true;
			}
			catch(Exception)
			{return false;				
			}
			finally
			{
				if (objCommand != null) objCommand.Dispose();
				if (objConnection != null) objConnection.Dispose();
			}
		}	
	}
}
