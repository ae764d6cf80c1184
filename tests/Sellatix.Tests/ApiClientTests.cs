using System.IO;
using Newtonsoft.Json;
using RNCryptor;
using Sellatix.Communication;
using Sellatix.Communication.Services.Account;
using Sellatix.Communication.Services.Content;
using Sellatix.Communication.Services.Coupons;
using Sellatix.Communication.Services.Friends;
using Sellatix.Communication.Services.Groups;
using Sellatix.Communication.Services.Login;
using Sellatix.Communication.Services.Members;
using Sellatix.Communication.Services.Profile;
using Sellatix.Communication.Services.Register;
using Xunit;

namespace Sellatix.Tests
{
    public class ApiClientTests
    {
        [Fact]
        public void ExecuteSendsTheKeyAndParsesTheReply()
        {
            AppHost.Start();
            var server = new Server();
            // Each step needs the previous reply: the token needs the player id, and the login
            // info needs both.
            var login = AppHost.Await(server.Execute<LoginResponse>(new PlainLoginRequest { Username = "mario", Password = "mario123" }));
            var token = AppHost.Await(server.Execute<GetTokenResponse>(new GetTokenRequest(login.PlayerId)));
            var request = new GetLoginInfoRequest(login.PlayerId, token.DataResponse);

            var info = AppHost.Await(server.Execute<GetLoginInfoResponse>(request));

            Assert.Equal(1, login.PlayerId);
            Assert.Equal(0, info.Error.Code);
            Assert.Equal("mario", info.DataResponse.Nickname, ignoreCase: true);
            // The request's Key is the token and the secret joined by "|", encrypted with
            // RNCryptor under the password key.
            Assert.Equal(token.DataResponse + "|<SECRET_KEY>", new Decryptor().Decrypt(request.Key, "<PASSWORD_KEY>"));
            // A coupon not yet settled has no results count and no score.
            var open = AppHost.Await(server.Execute<CouponsGetPurchasedResponse>(new CouponsGetPurchasedRequest(login.PlayerId, token.DataResponse, 2)));
            Assert.False(open.DataResponse.Verified);
            Assert.Null(open.DataResponse.ResultsOk);
            Assert.Null(open.DataResponse.Score);
        }

        [Fact]
        public void RepliesWithANullErrorOrNullSlipFlagsParse()
        {
            // The client's sample replies carry "Error": null on success.
            foreach (var type in new[] { typeof(LoginResponse), typeof(RegisterResponse), typeof(GetNewsResponse), typeof(GetCreditsResponse),
                typeof(FollowResponse), typeof(IsFollowerRespose), typeof(UpdateProfileResponse), typeof(GetPlayerStatisticsResponse),
                typeof(AddToGroupResponse), typeof(GetDetailResponse), typeof(GetGroupsListResponse), typeof(SearchMemberResponse) })
                Assert.False((bool)type.GetMethod("HasError").Invoke(JsonConvert.DeserializeObject("{\"Error\":null}", type), null), type.Name);

            // Ok and NullEv are nullable: a JSON null must stay null rather than become false.
            var slip = JsonConvert.DeserializeObject<GetListDataSellaTixResponse>("{\"Error\":false,\"DataResponse\":{\"DettaglioSchedinaFantabettingRow\":[{\"Ok\":null,\"NullEv\":null}]," +
                "\"Rows\":{\"DettaglioSchedinaFantabettingRow\":[{\"Ok\":true,\"NullEv\":null}]}}}").DataResponse;
            Assert.Null(slip.DettaglioSchedinaFantabettingRow[0].Ok);
            Assert.Null(slip.DettaglioSchedinaFantabettingRow[0].NullEv);
            Assert.True(slip.Rows.DettaglioSchedinaFantabettingRow[0].Ok);
            Assert.Null(slip.Rows.DettaglioSchedinaFantabettingRow[0].NullEv);
        }

        [Fact]
        public void SessionSurvivesSaveAndLoad()
        {
            var stream = new MemoryStream();
            new Session { Token = "abc", UserId = 7 }.SaveTo(stream);
            var loaded = new Session();

            // Reading from a fresh stream over the saved bytes starts at position 0, whatever
            // position SaveTo left behind.
            loaded.LoadFrom(new MemoryStream(stream.ToArray()));

            Assert.Equal("abc", loaded.Token);
            Assert.Equal(7, loaded.UserId);
            Assert.True(loaded.IsValid());
        }
    }
}
