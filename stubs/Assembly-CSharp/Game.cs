// Stand-in for the card game itself (its Assembly-CSharp): the board, the scale, the map, the game flow, the card
// and ability data and the game's input wrapper, written from the plugin's calls. Each change is shown on stdout,
// as the game's screen would show it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DiskCardGame
{
    /// <summary>A plain class, as the c# command needs: it makes Singleton&lt;T&gt; by reflection and reads Instance.</summary>
    public class Singleton<T> : MonoBehaviour
    {
        public static T Instance => (T)(object)FindObjectOfType(typeof(T));
    }

    public class TextDisplayer : Singleton<TextDisplayer>
    {
        public IEnumerator ShowUntilInput(string message, float effectOffset = 0f, float letterDelay = 0f)
        {
            Console.WriteLine("narrator: " + message);
            yield break;
        }

        public IEnumerator ShowThenClear(string message, float duration)
        {
            Console.WriteLine("narrator: " + message);
            yield return new WaitForSeconds(duration);
            Console.WriteLine("narrator: (clears)");
        }
    }

    public class CardSlot : MonoBehaviour
    {
    }

    public class PlayableCard : MonoBehaviour
    {
        public CardAnimationController Anim => new CardAnimationController { card = this };

        public IEnumerator Die(bool wasSacrifice)
        {
            Console.WriteLine("board: " + name + " dies in " + transform.parent.name);
            Destroy(gameObject);
            yield break;
        }

        public void AddTemporaryMod(CardModificationInfo mod) =>
            Console.WriteLine("board: " + name + " gets " + mod.attackAdjustment.ToString("+0;-0") + " attack, "
                + mod.healthAdjustment.ToString("+0;-0") + " health, abilities: " + string.Join(", ", mod.abilities));
    }

    public class CardAnimationController
    {
        internal PlayableCard card;

        public void PlayTransformAnimation() => Console.WriteLine("board: " + card.name + " plays its transform animation");
    }

    public class BoardManager : Singleton<BoardManager>
    {
        public IEnumerator CreateCardInSlot(CardInfo info, CardSlot slot)
        {
            var card = new GameObject(info.name).AddComponent<PlayableCard>();
            card.transform.parent = slot.transform;
            Console.WriteLine("board: " + info.displayedName + " is created in " + slot.name);
            yield break;
        }
    }

    public class CardInfo : Sirenix.OdinInspector.SerializedScriptableObject
    {
        public string displayedName;
    }

    public enum Ability
    {
        None,
        Flying,
        Sharp,
        Deathtouch,
        Submerge,
    }

    public class AbilityInfo : Sirenix.OdinInspector.SerializedScriptableObject
    {
        public Ability ability;
        public string rulebookName;
    }

    public class CardModificationInfo
    {
        public int attackAdjustment;
        public int healthAdjustment;
        public List<Ability> abilities = new List<Ability>();
    }

    public class ScriptableObjectLoader<T>
    {
        public static List<T> allData = new List<T>();
        public static List<T> AllData => allData;
    }

    public class LifeManager : Singleton<LifeManager>
    {
        private int playerDamage;
        private int opponentDamage;

        public IEnumerator ShowDamageSequence(int damage, int numWeights, bool toPlayer)
        {
            if (toPlayer) playerDamage += damage;
            else opponentDamage += damage;
            Console.WriteLine("scale: " + numWeights + " weights, " + damage + " damage toward the " + (toPlayer ? "player" : "opponent")
                + " (player " + playerDamage + ", opponent " + opponentDamage + ")");
            yield break;
        }
    }

    /// <summary>A node on the map: a click on it, while its collider is enabled, moves the player there.</summary>
    public class MapNode2D : MonoBehaviour
    {
        private void Update()
        {
            if (InputButtons.GetButtonUp(Button.Select)
                && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) && hit.transform == transform)
            {
                Console.WriteLine("map: the player moves to " + name);
            }
        }
    }

    public enum Button
    {
        Select,
    }

    /// <summary>The game's input: the left mouse button is Select; no axis is moved.</summary>
    public static class InputButtons
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetButton(Button button) => Selected(button);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetButtonDown(Button button) => Selected(button);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetButtonUp(Button button) => Selected(button);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetButtonRepeating(Button button) => Selected(button);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float GetAxis(Button axis) => 0f;

        private static bool Selected(Button button) => button == Button.Select && Input.GetMouseButtonUp(0);
    }

    public class NodeData
    {
        public string PrefabPath => "Prefabs/Map/MapNode_" + GetType().Name.Replace("NodeData", "");
    }

    public class SpecialNodeData : NodeData { }
    public class BuyPeltsNodeData : SpecialNodeData { }
    public class TradePeltsNodeData : SpecialNodeData { }
    public class DeckTrialNodeData : SpecialNodeData { }
    public class BoulderChoiceNodeData : SpecialNodeData { }
    public class CardMergeNodeData : SpecialNodeData { }
    public class GainConsumablesNodeData : SpecialNodeData { }
    public class BuildTotemNodeData : SpecialNodeData { }
    public class DuplicateMergeNodeData : SpecialNodeData { }
    public class CardRemoveNodeData : SpecialNodeData { }
    public class CardStatBoostNodeData : SpecialNodeData { }

    public class CardBattleNodeData : NodeData
    {
        public int difficulty;
    }

    public class TotemBattleNodeData : CardBattleNodeData { }

    public class BossBattleNodeData : CardBattleNodeData
    {
        public Opponent.Type bossType;
        public string specialBattleId;
    }

    public class Opponent
    {
        public enum Type
        {
            Default,
            ProspectorBoss,
            AnglerBoss,
            TrapperTraderBoss,
            LeshyBoss,
        }
    }

    public class BossBattleSequencer
    {
        public static string GetSequencerIdForBoss(Opponent.Type bossType) => bossType + "BattleSequencer";
    }

    public static class SaveManager
    {
        public static SaveFile SaveFile { get; } = new SaveFile();
    }

    public class SaveFile
    {
        public RunState currentRun = new RunState();
    }

    public class RunState
    {
        public int regionTier;
    }

    public enum GameState
    {
        Map,
        CardBattle,
        SpecialCardSequence,
    }

    public class GameFlowManager : Singleton<GameFlowManager>
    {
        public void TransitionToGameState(GameState gameState, NodeData triggeringNodeData) =>
            Console.WriteLine("game: " + gameState + " from " + triggeringNodeData.PrefabPath + " ("
                + string.Join(", ", triggeringNodeData.GetType().GetFields().Select(f => f.Name + " " + f.GetValue(triggeringNodeData))) + ")");
    }

    /// <summary>How the game builds its scenes: the host boots it into its board and map; the plugin loads
    /// "CommandLine" on top.</summary>
    public static class GameScenes
    {
        public static void Boot()
        {
            UnityEngine.SceneManagement.SceneManager.builders["CommandLine"] = BuildCommandLine;
            SaveManager.SaveFile.currentRun.regionTier = 2;
            ScriptableObjectLoader<CardInfo>.allData.AddRange(new[]
            {
                new CardInfo { name = "Adder", displayedName = "Adder" },
                new CardInfo { name = "Stoat_Talking", displayedName = "Stoat" },
                new CardInfo { name = "RiverSnapper", displayedName = "River Snapper" },
            });
            ScriptableObjectLoader<AbilityInfo>.allData.AddRange(new[]
            {
                new AbilityInfo { name = "Flying", rulebookName = "Airborne", ability = Ability.Flying },
                new AbilityInfo { name = "Sharp", rulebookName = "Spines", ability = Ability.Sharp },
                new AbilityInfo { name = "Deathtouch", rulebookName = "Venom", ability = Ability.Deathtouch },
            });
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            new GameObject("TextDisplayer").AddComponent<TextDisplayer>();
            new GameObject("LifeManager").AddComponent<LifeManager>();
            new GameObject("GameFlowManager").AddComponent<GameFlowManager>();
            new GameObject("BoardManager").AddComponent<BoardManager>();
            for (int i = 1; i <= 4; i++) Place("Slot" + i, i * 2, 0).AddComponent<CardSlot>();
            for (int i = 1; i <= 3; i++)
            {
                GameObject node = Place("MapNode" + i, i * 2, 4);
                node.AddComponent<MapNode2D>();
                node.GetComponent<BoxCollider>().enabled = false;
            }
        }

        private static GameObject Place(string name, float x, float y)
        {
            var placed = new GameObject(name);
            placed.transform.position = new Vector3(x, y, 0);
            placed.AddComponent<BoxCollider>();
            return placed;
        }

        private static void BuildCommandLine()
        {
            var cameras = new GameObject("GBCCameras");
            var pixelCamera = new GameObject("PixelCamera");
            pixelCamera.transform.parent = cameras.transform;
            pixelCamera.AddComponent<PixelCamera>();
            pixelCamera.AddComponent<Camera>();
            var console = new GameObject("CommandLine");
            console.AddComponent<CommandLineTextDisplayer>();
            console.AddComponent<KeyboardInputHandler>();
            console.AddComponent<CommandLineInterface>().enabled = false;
            new GameObject("AutoSaveUI").AddComponent<AutoSaveUI>();
            new GameObject("LoadingScreenManager").AddComponent<LoadingScreenManager>();
        }
    }
}

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// This class is empty in this stub, while Odin Inspector's SerializedScriptableObject adds its
    /// own serialization for fields that Unity cannot serialize.
    /// </summary>
    public class SerializedScriptableObject : ScriptableObject
    {
    }
}

// The plugin imports these two namespaces and takes nothing from them.
namespace Sirenix.Serialization
{
    internal static class Imported
    {
    }
}

namespace Pixelplacement
{
    internal static class Imported
    {
    }
}
