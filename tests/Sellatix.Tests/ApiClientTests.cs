using System.IO;
using RNCryptor;
using Sellatix.Communication;
using Sellatix.Communication.Services.Account;
using Sellatix.Communication.Services.Login;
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
            var login = AppHost.Await(server.Execute<LoginResponse>(new PlainLoginRequest { Username = "mario", Password = "mario123" }));
            var token = AppHost.Await(server.Execute<GetTokenResponse>(new GetTokenRequest(login.PlayerId)));
            var request = new GetLoginInfoRequest(login.PlayerId, token.DataResponse);

            var info = AppHost.Await(server.Execute<GetLoginInfoResponse>(request));

            Assert.Equal(1, login.PlayerId);
            Assert.Equal(0, info.Error.Code);
            Assert.Equal("mario", info.DataResponse.Nickname, ignoreCase: true);
            Assert.Equal(token.DataResponse + "|<SECRET_KEY>", new Decryptor().Decrypt(request.Key, "<PASSWORD_KEY>"));
        }

        [Fact]
        public void SessionSurvivesSaveAndLoad()
        {
            var stream = new MemoryStream();
            new Session { Token = "abc", UserId = 7 }.SaveTo(stream);
            var loaded = new Session();

            loaded.LoadFrom(new MemoryStream(stream.ToArray()));

            Assert.Equal("abc", loaded.Token);
            Assert.Equal(7, loaded.UserId);
            Assert.True(loaded.IsValid());
        }
    }
}
