using System.Collections;
using Object = UnityEngine.Object;

namespace Staple
{
	/// <summary>
	/// A top-level state of the game: its scene is loaded, Start() called, Run() driven until it ends or Quit is set,
	/// then End() is called and the state machine goes on with NextState.
	/// </summary>
	public abstract class GameState
	{
		public GameState(string sceneToLoad, bool flag = false)
		{
			SceneToLoad = sceneToLoad;
		}

		public string SceneToLoad { get; private set; }
		public GameState NextState { get; set; }
		public ITransition Transition { get; set; }
		public bool Quit { get; set; }

		public virtual void Start()
		{
		}

		public virtual void End()
		{
		}

		public virtual IEnumerator Run()
		{
			yield break;
		}

		protected static void Destroy(Object obj)
		{
			Object.Destroy(obj);
		}
	}
}
