/*
 * Holds one process-wide string in a static field, empty until something assigns it.
 */
namespace CoreDataAcces.Helpers
{
    public class Settings
    {

        static string erpWebApiUrl = "";

        public static string ErpWebApiUrl
        {
            get { return erpWebApiUrl; }
            set { erpWebApiUrl = value; }
        }

       

    }


}
