using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using tellaLor.Droid.DependencyServices;
using tellaLor.Services.DataServices.Tables;

namespace tellaLor.Helpers
{
    public class ApiHelper
    {
        /// <summary>
        /// Posts the location to the REST API at the stored RestUrl and answers whether the server took it.
        /// It throws nothing: it runs on a bare thread after a crash.
        /// </summary>
        public async Task<bool> SyncLocationToServer(string latitude, string longitude)
        {
            try
            {
                string restUrl;
                using (var cn = new Sqlite_android().GetAsyncConnection("tellaLor.db3"))
                {
                    restUrl = cn.Table<SettingsTable>().First().RestUrl;
                }
                var content = new FormUrlEncodedContent(new Dictionary<string, string> { ["latitude"] = latitude, ["longitude"] = longitude });
                using (var client = new HttpClient())
                {
                    var response = await client.PostAsync(restUrl + "SyncLocation", content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
