using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Enterprise.Tests.Core;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Pohoda.Core;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>What the sale voucher, cash transaction and synchronization jobs do on the main screen.</summary>
    internal static class SalesScreens
    {
        /// <summary>Another client of the server, logged in as the same user: it reads and writes the company's documents through the server's API.</summary>
        public sealed class OtherClient
        {
            private readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
            private readonly string api;

            public OtherClient(string api, string company)
            {
                this.api = api;
                Send(HttpMethod.Post, "account/login", new JsonObject { ["UserName"] = StartedProgram.User, ["Password"] = StartedProgram.Password });
                var companyGuid = (string)Send(HttpMethod.Get, "account/company/grid").AsArray().First(c => (string)c["CompanyName"] == company)["Guid"];
                http.DefaultRequestHeaders.Add("CompanyGuid", companyGuid);
            }

            public JsonNode Send(HttpMethod method, string path, JsonNode body = null)
            {
                var request = new HttpRequestMessage(method, api + "/" + path);
                if (body != null)
                    request.Content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json");
                var response = http.Send(request);
                var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                Assert.True(response.IsSuccessStatusCode, method + " " + path + ": " + (int)response.StatusCode + " " + text);
                return string.IsNullOrEmpty(text) ? null : JsonNode.Parse(text);
            }
        }

        /// <summary>
        /// The view of that id within the last fragment of that type that the activity in front shows (a document screen's
        /// pager keeps its tabs' pages).
        /// </summary>
        public static TView In<TFragment, TView>(this Phone.Phone phone, int id) where TFragment : Fragment where TView : View
        {
            TView view = null;
            phone.Until(() => (view = Fragments(((FragmentActivity)phone.Activity).SupportFragmentManager).OfType<TFragment>().LastOrDefault()?.View?.FindViewById<TView>(id)) != null, "view " + id + " in " + typeof(TFragment).Name);
            return view;
        }

        private static IEnumerable<Fragment> Fragments(FragmentManager manager) =>
            manager.Fragments.SelectMany(fragment => Fragments(fragment.ChildFragmentManager).Prepend(fragment));

        /// <summary>Taps the view of that id within the fragment (see In).</summary>
        public static void TapIn<TFragment>(this Phone.Phone phone, int id) where TFragment : Fragment
        {
            var view = phone.In<TFragment, View>(id);
            phone.Until(() => view.Enabled, "view " + id + " enabled");
            view.PerformClick();
        }

        /// <summary>
        /// Taps the main menu's synchronization button once no synchronization runs (a tap during one stops it), and
        /// waits until the one it starts has run.
        /// </summary>
        public static void Synchronize(this Phone.Phone phone)
        {
            phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            phone.Until(() => !SyncManager.Instance.IsBusy, "the running synchronization to end");
            phone.Tap(Resource.Id.mainMenuSynchronizationButton);
            phone.Until(() => !SyncManager.Instance.IsBusy, "the synchronization to end");
        }

        /// <summary>The document numbers on the rows of the agenda list that the fragment shows.</summary>
        public static string[] ListedNumbers<TFragment>(this Phone.Phone phone) where TFragment : Fragment
        {
            var rows = phone.In<TFragment, ViewGroup>(Resource.Id.list);
            return Enumerable.Range(0, rows.ChildCount).Select(row => rows.GetChildAt(row).FindViewById<TextView>(Resource.Id.documentNumberTextView).Text).ToArray();
        }
    }
}
