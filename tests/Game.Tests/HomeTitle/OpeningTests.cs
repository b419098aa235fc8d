using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class OpeningTests
	{
		[Fact]
		public void TheOpeningMoviePlaysOnceThenTheTitleFollows()
		{
			using (new HomeTitleSession())
			{
				// the first start plays the movie, then the title follows; a later start goes to the title at once
				int titles = 0;
				System.Action<Scene, LoadSceneMode> loaded = (scene, mode) => titles += scene.name == "Title" ? 1 : 0;
				SceneManager.sceneLoaded += loaded;
				foreach (bool first in new[] { true, false })
				{
					var opening = Session.SceneObject<OpeningStateCtrl>("Opening");
					MovieCtrl movie = opening.opening_main.opening_scene_ctrl.movie_ctrl;
					int before = titles;
					Assert.True(RunUntil(() => titles > before));
					Assert.Equal(first, movie.is_end);
					Assert.True(user.first_move);
				}
				SceneManager.sceneLoaded -= loaded;
			}
		}
	}
}
