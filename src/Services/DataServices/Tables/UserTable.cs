/*
 * Row holding UserName and location_name; no property is marked as primary key.
 */
namespace tellaLor.Services.DataServices.Tables
{
    public class UserTable
    {
        public string UserName { get; set; }
        public string location_name { get; set; }
    }
}
