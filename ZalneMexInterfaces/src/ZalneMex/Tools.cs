/*
 * Keeps database connection strings, a two-language label table and two helpers that run SQL text
 * through OLE DB. prepareLangs fills langs, and langs stays empty until it is called. execNonQuery
 * and execQuery each open a new connection from the string passed in, run one command and close
 * the connection in finally. They report failures in a dialog instead of throwing them, though
 * execNonQuery lets non-OLE DB exceptions through. execQuery returns every row as a list of
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Data.OleDb;
using System.Data.SqlClient;
using Utils;

public class Tools
    {

        /// <summary>
        /// conStringRoot has no credentials. conString adds the user ID and password from
        /// Functions.getSetting when the field initializer runs, which is when a Tools instance is
        /// constructed. Changed settings are therefore only picked up by a new instance.
        /// </summary>
        public string conStringRoot = @"Data Source=203.0.113.10,54868;Initial Catalog=BenimSql1;Persist Security Info=True";
       //kullanıcı ve şifre kodda durmaz: programın yanındaki ayarlar.dat'ta (VeritabaniKullanici, VeritabaniSifre)
       public string conString = @"Data Source=203.0.113.10,54868;Initial Catalog=BenimSql1;Persist Security Info=True;User ID=" + Functions.getSetting("VeritabaniKullanici") + ";Password=" + Functions.getSetting("VeritabaniSifre");
        

        /// <summary>
        /// Key is a column name. The value holds the English label at index 0 and the Turkish label
        /// at index 1; for example, langs["City"][1] is "Şehir".
        /// </summary>
        public Dictionary<string, string[]> langs = new Dictionary<string, string[]>();

        public void prepareLangs()
        {

            // Indexer assignment replaces any existing entry. Calling prepareLangs again resets
            // these labels instead of throwing on duplicate keys.
            langs["PersonID"] = new string[] { "Customer ID", "Müşteri No" };
            langs["Name"] = new string[] { "Name", "Ad" };
            langs["LastName"] = new string[] { "Last Name", "Soyad" };
            langs["Title"] = new string[] { "Title", "Pozisyon" };
            langs["Email"] = new string[] { "E-Mail", "E-Posta" };

            langs["WorkPhone"] = new string[] { "Work Phone", "İş Tel." };
            langs["CellPhone"] = new string[] { "Cell Phone", "Cep Tel." };
            langs["HomePhone"] = new string[] { "Home Phone", "Ev Tel." };
            langs["Phone"] = new string[] { "Phone", "Tel." };
            langs["Fax"] = new string[] { "Fax", "Faks" };

            langs["Address"] = new string[] { "Address", "Adres" };
            langs["City"] = new string[] { "City", "Şehir" };
            langs["PostalCode"] = new string[] { "Postal Code", "Posta Kodu" };
            langs["Country"] = new string[] { "Country", "Ülke" };

            langs["CompanyID"] = new string[] { "Company ID", "Şirket No" };

            langs["OrderID"] = new string[] { "Order ID", "Sipariş No" };
            langs["Info"] = new string[] { "Info", "Bilgi" };
            langs["StartDate"] = new string[] { "Start Date", "Başlangıç Zamanı" };
            langs["EndDate"] = new string[] { "End Date", "Bitiş Zamanı" };
            langs["RequiredDate"] = new string[] { "Required Date", "Hedef Zaman" };
            langs["ShippedDate"] = new string[] { "Shipped Date", "Teslim Zamanı" };
            langs["OrderDate"] = new string[] { "Order Date", "Sipariş Zamanı" };
            langs["Type"] = new string[] { "Type", "Tip" };
            langs["Priority"] = new string[] { "Priority", "Öncelik" };

            langs["JobID"] = new string[] { "Job ID", "Görev No" };
            langs["ProposalID"] = new string[] { "Proposal ID", "Teklif No" };
            langs["Amount"] = new string[] { "Amount", "Miktar" };
            langs["PreparedDoc"] = new string[] { "Prepared Doc", "Dokümalar" };

            langs["WebSite"] = new string[] { "Web Site", "Web Sitesi" };
        }

        /// <summary>
        /// The command's result is discarded. Only OleDbException is caught and shown. Any other
        /// exception, such as one from a malformed connection string, reaches the caller after
        /// finally closes the connection.
        /// </summary>
        public void execNonQuery(string s, string _connectionString)
        {
            OleDbConnection myConnection = new OleDbConnection();
            OleDbDataReader myReader = null;

            try
            {
                myConnection.ConnectionString = _connectionString;
                myConnection.Open();
                OleDbCommand myCommand = new OleDbCommand(s, myConnection);
                myCommand.ExecuteNonQuery();

            }

            catch (OleDbException se)
            {
                Functions.showUserAlert("OleDbCommand Error", se.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                if (myReader != null) myReader.Close();
                if (myConnection != null) myConnection.Close();
            }

        }

        /// <summary>
        /// Each row becomes one inner list with one string per column. A query returning 2 rows of
        /// 3 columns yields two lists of three strings each.
        /// </summary>
        public List<List<string>> execQuery(string s,string _connectionString)
        {
            OleDbConnection myConnection = new OleDbConnection();
            OleDbDataReader myReader = null;
            List<List<string>> list = new List<List<string>>();
            try
            {

                myConnection.ConnectionString = _connectionString;
                myConnection.Open();
                OleDbCommand myCommand = new OleDbCommand(s, myConnection);
                try
                {

                    myReader = myCommand.ExecuteReader();

                }
                catch (Exception e)
                {
                    // Returning null here tells the caller that the command itself failed. The
                    // finally block still closes the connection.
                    Functions.showUserAlert("OleDbDataReader Error", e.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
                while (myReader.Read())
                {
                    List<string> l = new List<string>();
                    for (int i = 0; i < myReader.FieldCount; i++)
                    {
                        // A database NULL is a DBNull, whose ToString gives an empty string. NULL
                        // columns therefore look the same as empty text.
                        l.Add(myReader[i].ToString());
                    }
                    list.Add(l);
                }

            }
            catch (Exception e)
            {
                // This handles failures while opening or reading. The method then returns the rows
                // collected so far, which may be an empty list, so callers cannot tell this case
                // from a query with no rows.
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (myReader != null) myReader.Close();
                if (myConnection != null) myConnection.Close();
            }
            return list;
        }

    }
