/*
 * Stores an id and title, and reads order rows from a local SQL Server Northwind database, putting
 * the exception text in Message when a query fails. Each query opens the connection it was given,
 * runs once and closes that connection afterwards. TotalRecord returns the order count or -1 on
 * error, and List returns a page of rows or null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Anbar.Business
{
    public class Data
    {
      private int id;
      private string title;
      private string message;


      public int Id
      {
        get { return id; }
        set { id = value; }
      }

      public string Title
      {
        get { return title; }
        set { title = value; }
      }
      public string Message
      {
        get { return message; }
        set { message = value; }
      }

        public Data()
        {

        }

        public Data(Int32 id, string title)
        {
            Id = id;
            Title = title;
        }

        /// <summary>
        /// Each get returns a new, unopened connection, so the methods use their command's
        /// connection rather than reading this property again.
        /// </summary>
        public SqlConnection Connection
        {
            get
            {
                return new SqlConnection(@"Data Source=localhost;Initial Catalog=Northwind;Integrated Security=True");
            }

        }

        public int TotalRecord()
        {
            SqlCommand cmd = Connection.CreateCommand();
            string sql = "SELECT COUNT(*) FROM Orders;";
            cmd.CommandText = sql;
            try
            {
                cmd.Connection.Open();
                object result = cmd.ExecuteScalar();
                return (int)result;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                return -1;
            }
            finally
            {
                cmd.Connection.Close();
            }
        }

        public DataTable List(string lower,string upper)
        {

            // ROW_NUMBER starts at 1 and BETWEEN includes both ends, so lower "11" and upper "20"
            // return ten rows; a null bound becomes DBNull, which matches no rows.
            string sql = "SELECT * FROM (select ROW_NUMBER() over(order by OrderId) As number, CustomerId,OrderDate FROM dbo.Orders) as RowResults WHERE number between @lower and @upper";


            SqlCommand cmd = Connection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@lower", (object)lower ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@upper", (object)upper ?? DBNull.Value);
            SqlDataAdapter sda = new SqlDataAdapter(cmd);

            try
            {
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and closes it again; only SqlException
                // is caught.
                sda.Fill(ds);
                return ds.Tables[0];


            }
            catch (SqlException ex)
            {
            Message = ex.Message;
                return null;
            }
            finally
            {
            if (cmd.Connection.State==ConnectionState.Open)
                cmd.Connection.Close();
            
            }

        }

      

    }
}
