/*
 * Drives the game's HTTP request and a battle order icon frame by frame with EngineLoop. The first
 * test checks that a call on an object kept over scene loads still succeeds after a scene load.
 * The second checks that a call to a server that has shut down ends in ERROR with the transfer's
 * error. The third checks that a second slide replaces the first.
 */
using Battle.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebClient;
using Xunit;

namespace Game.Tests.Engine
{
	// The game's HttpRequest runs each call as a coroutine on an object kept over scene loads (as APIRequest makes
	// it), yielding frames until its WWW has the server's answer.
	public class FrameLoopTests
	{
		/// <summary>
		/// Records what the request hands back: the decoded text, a failure or timeout message, and
		/// whether Success ran.
		/// </summary>
		class Receiver : HttpReceiveInterface
		{
			public string text;
			public string failure;
			public bool succeeded;
			public void decode(string t) { text = t; }
			public bool isDecoding() { return false; }
			public void setJsonData() { }
			public void Success(WWW www) { succeeded = true; }
			public void Failure(WWW www) { failure = www.error; }
			public void TimeOut() { failure = "timeout"; }
		}

		static HttpRequest Send(string url, Receiver receiver)
		{
			var go = new GameObject("HttpRequest");
			// Kept over loads so that the LoadScene in the first test destroys only the screen's
			// objects, not the request.
			Object.DontDestroyOnLoad(go);
			var request = go.AddComponent<HttpRequest>();
			var job = new HttpJobParam(url, receiver, 0);
			job.addPostParam("uuid", "u");
			// The post parameters are set and the encrypted request made before the job is handed
			// over; Begin must report that the call started.
			job.setPostParameter();
			job.SetEncryptRequestParam();
			request.SetHttpJobParam(job);
			Assert.True(request.Begin());
			return request;
		}

		/// <summary>
		/// A request has ended once its status has left both IDLE and BUZY, whatever end state it
		/// reached.
		/// </summary>
		static bool Ended(HttpRequest r) { return r.GetStatus != HttpRequestStatus.IDLE && r.GetStatus != HttpRequestStatus.BUZY; }

		[Fact]
		public void ACallGoesOnOverASceneLoadThatDestroysTheScreensObjects()
		{
			EngineLoop.Reset();
			using (var server = Server.Program.Start())
			{
				var screen = new GameObject("Screen");
				var receiver = new Receiver();
				HttpRequest request = Send(server.base_url + "user/create_user", receiver);
				SceneManager.LoadScene("Empty");

				Assert.True(EngineLoop.RunUntil(() => Ended(request), 300));
				// Unity's == reports a destroyed object as null, so this shows that the scene load
				// did take down the unkept object.
				Assert.True(screen == null);
				Assert.Equal(HttpRequestStatus.SUCCESS, request.GetStatus);
				Assert.True(receiver.succeeded);
				Assert.False(string.IsNullOrEmpty(receiver.text));
			}
		}

		[Fact]
		public void AServerThatDoesNotAnswerIsAFailureWithTheTransfersError()
		{
			EngineLoop.Reset();
			string url;
			// The server is disposed as soon as its address is read, so the call goes to an
			// address that no longer answers.
			using (var server = Server.Program.Start()) url = server.base_url;
			var receiver = new Receiver();
			HttpRequest request = Send(url + "user/create_user", receiver);

			Assert.True(EngineLoop.RunUntil(() => Ended(request), 300));
			Assert.Equal(HttpRequestStatus.ERROR, request.GetStatus);
			Assert.False(string.IsNullOrEmpty(receiver.failure));
			// decode never ran, so no text came back.
			Assert.Null(receiver.text);
		}
	
		// A battle order icon slides to its slot a step a frame; a new move stops the slide under way.
		[Fact]
		public void ANewSlideStopsTheOneUnderWay()
		{
			EngineLoop.Reset();
			var icon = Session.SceneObject<BattleOrderIconBase>("icon");
			icon.MoveToIndexPosition(3, false);
			EngineLoop.RunFrames(2);
			Assert.True(icon.is_move);

			icon.MoveToIndexPosition(1, false);
			EngineLoop.RunFrames(20);
			Assert.False(icon.is_move);
			// The slide toward index 3 was under way after two frames; the icon ends where the
			// move to index 1 sends it.
			Assert.Equal(-100f, icon.transform.localPosition.x);
		}
	}
}
