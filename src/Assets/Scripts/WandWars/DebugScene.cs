/*
 * A debug game state that cycles through every character. After starting the level, ']' and '['
 * step forward and back through the character list; each step kills the previously spawned
 * character and spawns the chosen one at the origin, controlled by the first input device.
 */
using System.Collections;
using Staple;
using UnityEngine;
using InControl;
using Input = UnityEngine.Input;

namespace WandWars
{
    public class DebugScene : GameState
    {
        public DebugScene(string sceneToLoad) : base(sceneToLoad, false)
        {
        }

        public override IEnumerator Run()
        {
            NextState = new GameLobby("GameLobby");

            PlayerInput.Enabled = true;

            characters = Game.GlobalResources.GetCharacters(true);
            
            // Starts at -1 so the first ']' selects index 0.
            var currentCharacterIndex = -1;

            yield return new WaitForSeconds(0.5f);
            
            Level.StartLevel();
            
            // Checks the bracket keys every frame while this state runs.
            while (true)
            {
                if ( Input.GetKeyDown( KeyCode.RightBracket ) )
                {
                    currentCharacterIndex++;
                    SpawnCharacter(ref currentCharacterIndex);
                }
                else if ( Input.GetKeyDown( KeyCode.LeftBracket ) )
                {
                    currentCharacterIndex--;
                    SpawnCharacter(ref currentCharacterIndex);
                }
                
                yield return null;
            }
            
        }

        public override void Start()
        {
            GameRenderer.Instance.OnSceneChanged();
        }

        public override void End()
        {
        }

        private Character[] characters;
        private PlayerController player;

        private void SpawnCharacter(ref int index)
        {
            if ( player != null )
            {
                player.KillByLightning();
            }
            
            // Mathf.Repeat wraps the index both ways: with five characters, stepping back from 0
            // gives -1 and selects 4, and stepping past 4 gives 5 and selects 0. The wrapped value
            // is written back through ref.
            index = (int)Mathf.Repeat(index, characters.Length);
            Character c = characters[index];
            var g = Scene.InstantiateInScene( c.Prefab, Vector3.zero, Quaternion.identity ) as GameObject;

            player = g.GetComponent<PlayerController>();
            
            var input = player.GetOrAddComponent<PlayerInput>();

            // Binds the spawned character to the first input device in the device list.
            input.Setup( InputManager.Devices[0] );
        }
    }
}
