/*
 * Adds an in-game command console as a BepInEx plugin. The slash key loads the game's own command
 * line scene, and Harmony patches gate the game's button and axis reads and take over the
 * console's command handling. When a command is entered, the patched ProcessCommand swaps in a
 * coroutine that tries these paths in order: a reflective call into the game assembly ("c#"),
 * "repeat", multi-argument "AR" calls, single-argument calls, and finally help text and the
 * console's built-in file commands. Commands are the public methods of the types in allcomands,
 * which Start fills with cct, and a command X may have a HelpX method that supplies its
 * description. The static flag blockinputs, recomputed whenever the pixel camera is flipped,
 * decides whether the game's input reads run, and the slot-picking commands poll RayCast to wait
 * for a mouse click on the board.
 */
using BepInEx;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System.Linq;
using DiskCardGame;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using HarmonyLib;
using Pixelplacement;
using System.Reflection;
using System.Text.RegularExpressions;
using Sirenix.Serialization;
using System.IO;

namespace fenbevan
{
    /// <summary>
    /// The hard dependency makes BepInEx load this plugin only when the API plugin is present.
    /// Awake must run before anything logs, because it is what sets Log.
    /// </summary>
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    [BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Also names the Harmony instance created in Awake.
        /// </summary>
        private const string PluginGuid = "talmerel.inscryption.fenbevan";
        private const string PluginName = "fenbevan";
        private const string PluginVersion = "1.0.0";
        /// <summary>
        /// Assigned from the BepInEx logger in Awake. Commands and patches all log through it, so
        /// it is null until Awake has run.
        /// </summary>
        internal static BepInEx.Logging.ManualLogSource Log;
        /// <summary>
        /// Types whose public methods act as console commands. The AR, whole-input and help paths
        /// search only this list, and each creates a fresh instance of the type with Activator for
        /// every call. A command type therefore needs a public parameterless constructor and keeps
        /// no state from one command to the next.
        /// </summary>
        public static List<Type> allcomands = new List<Type>();
        /// <summary>
        /// Holds the plugin's file location as reported by BepInEx, set in Awake.
        /// </summary>
        public static string staticpath;
        /// <summary>
        /// The input of the last processed command, written at the end of every postfix run
        /// whatever path handled it. repeat replays it, and the replays that repeat starts write
        /// the replayed text back when they finish.
        /// </summary>
        public static string lastexecutedcommand;
        /// <summary>
        /// Command set registered in Start. Every public method whose name does not contain Help is
        /// callable by name, and a method X is described by a HelpX method returning its text,
        /// which the help command finds by that name. Methods taking one string are reached as "cct
        /// X text" through the whole-input path, and those with more parameters need "AR cct X a
        /// b".
        /// </summary>
        public class cct 
        {
            public string HelpSay()
            {
                return "Makes leshy say what you wrote";
            }
            /// <summary>
            /// Receives the text after the command with the type and method names already removed
            /// by the dispatcher, leading spaces included, and shows it until the player gives
            /// input.
            /// </summary>
            public void Say(string wholestring)
            {
                Singleton<TextDisplayer>.Instance.StartCoroutine(Singleton<TextDisplayer>.Instance.ShowUntilInput(wholestring, -2.5f, 0.5f));
            }
            public string HelpPrint()
            {
                return "Prints all of written after the command lines";
            }
            public void Print(string wholestring)
            {
                // Removes every occurrence of the type name and of Print a second time, so those
                // letters vanish even from inside the message. "cct Print cctv" reaches here as "
                // v" and prints "  v".
                Singleton<CommandLineInterface>.Instance.PrintLine(wholestring.Replace(this.GetType().Name, "").Replace("Print", ""));
            }
            public string HelpMath()
            {
                return "Use operators to modify numbers";
            }
            /// <summary>
            /// Evaluates strictly left to right with no operator precedence, in integer arithmetic.
            /// "cct Math 3+4*2" reaches here as "  3+4*2". With spaces removed, numbers becomes [3,
            /// 4, 2] and operators [+, *], so the result is (3+4)*2 = 14. Division truncates toward
            /// zero, and a divisor of 0 throws.
            /// </summary>
            public int Math(string wholestring)
            {
                Plugin.Log.LogInfo(wholestring);
                int number = 0;
                int final = 0;

                // Splitting on the four operator characters yields the operand strings. A leading
                // operator, as in "-3+1", leaves an empty first operand, and int.Parse throws on
                // it. The whole-input path catches that exception and prints it.
                string[] numbers = wholestring.Replace(this.GetType().Name, "").Replace("Math", "").Replace(" ", "").Split('+', '-', '/', '*');
                // Splitting on digits instead leaves the runs of operator characters between
                // operands, so operators[i] is the one that precedes numbers[i+1]. A run such as
                // "--" stays a single entry and matches no operator.
                string[] operators = wholestring.Replace(this.GetType().Name, "").Replace("Math", "").Replace(" ", "").Split(new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string snumber in numbers)
                {
                    Plugin.Log.LogInfo("numberz " + number.ToString() + " " + snumber);
                    if (number == 0)
                    {
                        final = int.Parse(snumber);
                    }
                    else
                    {
                        // An operand with no operator entry, or whose operator run matches none of
                        // the four, leaves final unchanged and is never parsed.
                        string op = number - 1 < operators.Length ? operators[number - 1] : "";
                        final = op == "+" ? final + int.Parse(snumber) : op == "-" ? final - int.Parse(snumber) : op == "*" ? final * int.Parse(snumber) : op == "/" ? final/int.Parse(snumber) : final;
                    }
                    number += 1;
                }
                Plugin.Log.LogInfo(final);
                // The int comes back boxed, and the whole-input path prints it through ToString.
                return final;
            }
            public string HelpScrPrint()
            {
                return "Advanced, will output its three parameters in order 2,1,3";
            }
            /// <summary>
            /// Takes three strings, so it is called through AR: "AR cct ScrPrint a b c" returns "b
            /// a c", which the AR path prints.
            /// </summary>
            public string ScrPrint(string string1, string string2, string string3)
            {
                return string2 + " " + string1 + " "  + string3;
            }
            public string HelpSpawnCard()
            {
                return "Spawn a card with the name after method if null spawn adder";
            }

            /// <summary>
            /// Through the whole-input path the argument is all text after the command. "cct
            /// SpawnCard Stoat" gives "  Stoat", which becomes "Stoat" here, and "cct SpawnCard"
            /// alone leaves a single space, so it falls back to Adder. Being an iterator, none of
            /// the body runs until the dispatcher yields it.
            /// </summary>
            public IEnumerator SpawnCard(string cardnamez)
            {
                Plugin.Log.LogInfo(cardnamez);
                // All spaces are removed, not only outer ones, so a card whose internal or
                // displayed name contains a space can never match.
                string cardname = cardnamez.Replace(" ","") != "" ? cardnamez.Replace(" ", "") : "Adder";
                Plugin.Log.LogInfo("turned off");
                Plugin.Log.LogInfo(cardname);
                // Runs the same three steps as the slash-key branch in Update: flip the pixel
                // camera, set blockinputs true exactly when the pixel camera is now off, and flip
                // the camera. Nothing in this method flips them back.
                GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                Plugin.blockinputs = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled;

                // The prompt runs as its own coroutine on TextDisplayer, so it shows while this
                // coroutine waits.
                Singleton<TextDisplayer>.Instance.StartCoroutine(Singleton<TextDisplayer>.Instance.ShowThenClear("Choose the slot", 2.5f));
                // RayCast returns an object only in a frame where the left button is released.
                // This wait therefore ends on a click whose ray hits an object that carries
                // CardSlot itself, and clicks on anything else are ignored.
                yield return new WaitUntil(()=> Plugin.RayCast() != null && Plugin.RayCast().GetComponent<CardSlot>());
                Plugin.Log.LogInfo("not null");

                // WaitUntil lets its coroutine continue in the frame its condition became true, so
                // the button release is still current here and RayCast finds the same object
                // again.
                var slot = Plugin.RayCast();

                Plugin.Log.LogInfo(slot.gameObject);

                // Find takes the first loaded card whose internal name or displayed name equals
                // the text. The slot is asked for before this lookup, so an unknown name still
                // prompts for a slot.
                CardInfo card = ScriptableObjectLoader<CardInfo>.AllData.Find(info => info.name == cardname || info.displayedName == cardname);
                Plugin.Log.LogInfo(card);
                // A name that matches no card creates nothing.
                if (card != null)
                {
                    // Yielding the board's creation routine keeps the dispatcher, which yields
                    // this coroutine, waiting until the card is placed.
                    yield return Singleton<BoardManager>.Instance.CreateCardInSlot(card, slot.GetComponent<CardSlot>());
                }
            }

            public string HelpKillCard()
            {
                return "Choose a card to kill";
            }
            /// <summary>
            /// The ignored string lets the whole-input path, which always passes exactly one
            /// argument, call this as "cct KillCard".
            /// </summary>
            public IEnumerator KillCard(string notneeded)
            {
                GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                Plugin.blockinputs = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled;

                Singleton<TextDisplayer>.Instance.StartCoroutine(Singleton<TextDisplayer>.Instance.ShowThenClear("Choose the slot", 2.5f));
                // Unlike SpawnCard, the clicked slot must also hold a PlayableCard among its
                // children, so clicks on empty slots keep the wait going.
                yield return new WaitUntil(() => Plugin.RayCast() != null && Plugin.RayCast().GetComponent<CardSlot>() && Plugin.RayCast().GetComponentInChildren<PlayableCard>());
                Plugin.Log.LogInfo("not null");

                var slot = Plugin.RayCast();

                Plugin.Log.LogInfo(slot.gameObject);


                // Yielding the card's Die routine keeps the dispatcher waiting until the death
                // sequence ends.
                yield return slot.GetComponentInChildren<PlayableCard>().Die(false);
            }


            public string HelpModifyCard()
            {
                return "Choose a card to modify, thismethod attackbuff healthbuff abilityname";
            }
            /// <summary>
            /// Three parameters, so it is called through AR, as in "AR cct ModifyCard 1 2
            /// abilityname". Trailing values that are left out take the defaults here, so "AR cct
            /// ModifyCard 1" passes ("1", "0", "None").
            /// </summary>
            public IEnumerator ModifyCard(string attack = "0", string hp = "0", string ability = "None")
            {
                GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                Plugin.blockinputs = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled;

                Singleton<TextDisplayer>.Instance.StartCoroutine(Singleton<TextDisplayer>.Instance.ShowThenClear("Choose the slot", 2.5f));
                // Uses the same condition as KillCard: the clicked slot must hold a card.
                yield return new WaitUntil(() => Plugin.RayCast() != null && Plugin.RayCast().GetComponent<CardSlot>() && Plugin.RayCast().GetComponentInChildren<PlayableCard>());
                Plugin.Log.LogInfo("not null");

                var slot = Plugin.RayCast();

                Plugin.Log.LogInfo(slot.gameObject);
                CardModificationInfo cardmod = new CardModificationInfo();
                // Both numbers are parsed only now, after the slot has been chosen, because an
                // iterator's body runs only as it is enumerated. A value that is not a number
                // throws here, outside the try that wraps the dispatcher's Invoke.
                cardmod.attackAdjustment = int.Parse(attack);
                cardmod.healthAdjustment = int.Parse(hp);
                // The ability is matched by internal name or rulebook name. A name that matches
                // none, such as the default "None", adds no ability.
                AbilityInfo abilityInfo = ScriptableObjectLoader<AbilityInfo>.AllData.Find(info => info.name == ability || info.rulebookName == ability);
                if (abilityInfo != null)
                {
                    cardmod.abilities.Add(abilityInfo.ability);
                }
                slot.GetComponentInChildren<PlayableCard>().Anim.PlayTransformAnimation();
                // The adjustments and the ability go onto the clicked card as a temporary mod,
                // after its transform animation starts.
                slot.GetComponentInChildren<PlayableCard>().AddTemporaryMod(cardmod);
            }

            public string HelpDealDamage()
            {
                return "Does damage to face, first value is damage to player, second value to enemy";
            }
            /// <summary>
            /// Two parameters, so it runs through AR, as in "AR cct DealDamage 2 0". Each value is
            /// passed twice to ShowDamageSequence, with true for the first value and false for the
            /// second.
            /// </summary>
            public string DealDamage(string toplayer,string toenemy)
            {
                try
                {
                    // The first sequence is started before the second value is parsed, so a second
                    // value that is not a number still lets the first damage go through before the
                    // catch returns.
                    LifeManager.Instance.StartCoroutine(LifeManager.Instance.ShowDamageSequence(int.Parse(toplayer), int.Parse(toplayer), true));
                    LifeManager.Instance.StartCoroutine(LifeManager.Instance.ShowDamageSequence(int.Parse(toenemy), int.Parse(toenemy), false));

                }
                catch (Exception E)
                {

                    // The returned text is printed by the AR path, with the exception text
                    // appended after the message.
                    return "one of parameteres is not number" + E;
                }
                return "damage dealt succesfully";
            }
            public string HelpNodeMoveTo()
            {
                return "Moves you to selected node while in map view";
            }
            /// <summary>
            /// Takes an ignored string so the whole-input path can call it as "cct NodeMoveTo".
            /// Besides the camera flip, it only turns on colliders.
            /// </summary>
            public void NodeMoveTo(string notneeded)
            {
                GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                Plugin.blockinputs = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled;

                // Turns on the BoxCollider of every MapNode2D found in the scene, so raycasts can
                // hit each node.
                foreach (MapNode2D MN2D in MonoBehaviour.FindObjectsOfType<MapNode2D>())
                {
                    MN2D.gameObject.GetComponent<BoxCollider>().enabled = true;
                }
            }
            public string HelpSpawnInNode()
            {
                return "How to use: thismethod nodetype(special,boss,totembattle,battle) extra(bossname,nameofspecialnode)";
            }
            /// <summary>
            /// Called through AR, as in "AR cct SpawnInNode boss leshy". Both words are matched as
            /// lowercase substrings, so "Boss" and "bossfight" both select a boss node.
            /// </summary>
            public IEnumerator SpawnInNode(string type, string extra)
            {
                GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                Plugin.blockinputs = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled;
                NodeData nodeData = new NodeData();


                // Any type word containing "special" goes to the second branch, so "specialbattle"
                // counts as special. The else-if that follows is reached only in exactly that
                // case.
                if (!type.ToLowerInvariant().Contains("special"))
                {
                    if (type.ToLowerInvariant().Contains("boss"))
                    {
                        // If extra names none of the four bosses, bossType keeps the value a new
                        // BossBattleNodeData starts with, and the sequencer id is looked up for
                        // that value.
                        nodeData = new BossBattleNodeData();
                        if (extra.ToLower().Contains("prospector"))
                        {
                            (nodeData as BossBattleNodeData).bossType = Opponent.Type.ProspectorBoss;
                        }
                        else if (extra.ToLower().Contains("angler"))
                        {
                            (nodeData as BossBattleNodeData).bossType = Opponent.Type.AnglerBoss;
                        }
                        else if (extra.ToLower().Contains("leshy"))
                        {
                            (nodeData as BossBattleNodeData).bossType = Opponent.Type.LeshyBoss;
                        }
                        else if (extra.ToLower().Contains("trader"))
                        {
                            (nodeData as BossBattleNodeData).bossType = Opponent.Type.TrapperTraderBoss;
                        }
                        (nodeData as BossBattleNodeData).specialBattleId = BossBattleSequencer.GetSequencerIdForBoss((nodeData as BossBattleNodeData).bossType);
                    }
                    else if (type.ToLowerInvariant().Contains("totembattle"))
                    {
                        // totembattle is tested before battle because it contains "battle" and
                        // would otherwise always be taken as a plain card battle.
                        nodeData = new TotemBattleNodeData();
                    }
                    else if (type.ToLowerInvariant().Contains("battle"))
                    {
                        nodeData = new CardBattleNodeData();
                    }

                    // A type word that names none of these leaves a plain NodeData, which neither
                    // branch below takes.
                    if (nodeData is CardBattleNodeData)
                    {
                        (nodeData as CardBattleNodeData).difficulty = (SaveManager.SaveFile.currentRun.regionTier * 6) - 1;
                    }
                }
                else if (type.ToLowerInvariant().Contains("special"))
                {
                    // Fresh instances of the special nodes this command can open. extra,
                    // lowercased, is compared with each one's lowercased PrefabPath, and the first
                    // that contains it wins. If none does, Find returns null and no transition
                    // happens.
                    List<NodeData> allpossibilities = new List<NodeData>() { new BuyPeltsNodeData(), new TradePeltsNodeData(), new DeckTrialNodeData(), new BoulderChoiceNodeData(), new CardMergeNodeData(), new GainConsumablesNodeData(), new BuildTotemNodeData(), new DuplicateMergeNodeData(), new CardRemoveNodeData(), new CardStatBoostNodeData()};
                    nodeData = allpossibilities.Find(data => data.PrefabPath.ToString().ToLowerInvariant().Contains(extra.ToLowerInvariant()));
                }
                if (nodeData is CardBattleNodeData)
                {

                    // The node data goes along with the state change, so the battle runs with the
                    // type and difficulty set above.
                    Singleton<GameFlowManager>.Instance.TransitionToGameState(GameState.CardBattle, nodeData);
                }
                else if (nodeData is SpecialNodeData)
                {
                    Singleton<GameFlowManager>.Instance.TransitionToGameState(GameState.SpecialCardSequence, nodeData);
                }
                // Everything above runs on the first step, so the dispatcher's wait on this
                // coroutine ends after that one step.
                yield break;
            }
        }







        /// <summary>
        /// Returns the GameObject of the hit transform only in a frame when the left mouse button
        /// is released and a ray from the main camera through the cursor hits a collider. In every
        /// other frame it returns null. Callers poll it every frame inside WaitUntil.
        /// </summary>
        public static GameObject RayCast()
        {
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    Transform selection = hit.transform;
                    return selection.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Slash loads the console the first time, while no CommandLineInterface exists. After
        /// that, each press only flips the pixel camera and the camera under GBCCameras, with
        /// blockinputs set true exactly when the pixel camera has just been turned off. The console
        /// scene stays loaded throughout.
        /// </summary>
        private void Update()
        {

            if (Input.GetKeyUp(KeyCode.Slash))
            {
                if (!UnityEngine.Object.FindObjectOfType<CommandLineInterface>())
                {
                    Log.LogInfo("turned on");
                    StartCoroutine(turnonconsole());
                }
                else
                {
                    Log.LogInfo("turned off");
                    GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                    blockinputs = !GameObject.Find("GBCCameras").GetComponentInChildren<PixelCamera>().enabled;
                    GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled = !GameObject.Find("GBCCameras").GetComponentInChildren<Camera>().enabled;
                }
            }
        }

        /// <summary>
        /// Additive loading keeps the current scene and adds CommandLine on top. LoadScene finishes
        /// in a later frame, so the lookups below wait 0.2 seconds first. The routine then removes
        /// the auto-save UI object and the LoadingScreenManager component, lets the keyboard
        /// handler accept 335 characters, and enables the CommandLineInterface.
        /// </summary>
        public static IEnumerator turnonconsole()
        {
            SceneManager.LoadScene("CommandLine", LoadSceneMode.Additive);
            yield return new WaitForSeconds(0.2f);
            blockinputs = true;
            UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<AutoSaveUI>().gameObject);
            UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<LoadingScreenManager>());
            UnityEngine.Object.FindObjectOfType<KeyboardInputHandler>().maxInputLength = 335;
            UnityEngine.Object.FindObjectOfType<CommandLineTextDisplayer>().gameObject.GetComponent<CommandLineInterface>().enabled = true;
        }
        private void Start()
        {
            allcomands.Add(typeof(cct));
        }
        /// <summary>
        /// PatchAll applies every HarmonyPatch class in this assembly: here the five input patches
        /// and the ProcessCommand patch below. The game's input is therefore gated from the moment
        /// Awake ends.
        /// </summary>
        private void Awake()
        {
            staticpath = Info.Location;
            Log = Logger;
            Harmony harmony = new Harmony(PluginGuid);
            harmony.PatchAll();
        }


        /// <summary>
        /// Read by the five input prefixes. While it is false they skip the game's InputButtons
        /// methods, and while it is true the game reads input normally. It starts true, is set true
        /// when the console loads, and is otherwise recomputed from the pixel camera each time the
        /// camera flip runs.
        /// </summary>
        public static bool blockinputs = true;

        [HarmonyPatch(typeof(InputButtons), nameof(InputButtons.GetButton))]
        public class patchthegetbutton
        {
            /// <summary>
            /// A Harmony prefix that returns false skips the original, leaving the result at the
            /// default value of the method's return type. The game therefore sees no press while
            /// blockinputs is false.
            /// </summary>
            static bool Prefix(Button button)
            {
                if (!Plugin.blockinputs)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// This and the three patches after it apply the same gate to the down, up, repeating and
        /// axis reads, so all five read methods patched here are blocked together.
        /// </summary>
        [HarmonyPatch(typeof(InputButtons), nameof(InputButtons.GetButtonDown))]
        public class patchthegetbuttondown
        {
            static bool Prefix(Button button)
            {
                if (!Plugin.blockinputs)
                {
                    return false;
                }
                return true;
            }
        }

        [HarmonyPatch(typeof(InputButtons), nameof(InputButtons.GetButtonUp))]
        public class patchthegetbuttonup
        {
            static bool Prefix(Button button)
            {
                if (!Plugin.blockinputs)
                {
                    return false;
                }
                return true;
            }
        }

        [HarmonyPatch(typeof(InputButtons), nameof(InputButtons.GetButtonRepeating))]
        public class patchthegetbuttonrepeating
        {
            static bool Prefix(Button button)
            {
                if (!Plugin.blockinputs)
                {
                    return false;
                }
                return true;
            }
        }

        [HarmonyPatch(typeof(InputButtons), nameof(InputButtons.GetAxis))]
        public class patchthegetaxis
        {
            static bool Prefix(Button axis)
            {
                if (!Plugin.blockinputs)
                {
                    return false;
                }
                return true;
            }
        }




        /// <summary>
        /// Takes over the console's command handling. The prefix hands the console instance to the
        /// postfix, and the postfix returns a new coroutine in place of the one ProcessCommand
        /// built.
        /// </summary>
        [HarmonyPatch(typeof(CommandLineInterface), "ProcessCommand")]
        public class patchthecommandprocessing
        {

            /// <summary>
            /// Harmony passes the value set here to the postfix's __state parameter, and that
            /// parameter is how the postfix reaches the console.
            /// </summary>
            static void Prefix(out CommandLineInterface __state,ref CommandLineInterface __instance)
            {

                __state = __instance;
            }




            /// <summary>
            /// A pass-through postfix: Harmony makes its returned enumerator the result of
            /// ProcessCommand. The original enumerator arrives in the first parameter and is never
            /// iterated here, so every command kind, the built-ins included, is handled below.
            /// Keyboard input stays disabled for the whole run and is re-enabled at the end.
            /// </summary>
            public static IEnumerator Postfix(IEnumerator enumeratornoconflictplease, string input,CommandLineInterface __state)
            {
                __state.keyboardInput.enabled = false;
                bool ar = false;
                // Every command waits a random 0 to 0.5 seconds first. Commands started together,
                // such as the replays from repeat, can therefore finish in any order.
                yield return new WaitForSeconds(UnityEngine.Random.value * 0.5f);
                // Reflective path into the game assembly. A public method is called when the input
                // contains "assembly", the type's name anywhere (even inside another word), and
                // the method's name as a whole word. Every type and overload that qualifies is
                // tried.
                if (input.StartsWith("c#"))
                {
                    Assembly assembly = Assembly.Load("Assembly-CSharp.dll");
                    Type[] types = assembly.GetTypes();
                    foreach (Type type in types)
                    {
                        MethodInfo[] methodInfos = type.GetMethods();
                        foreach (MethodInfo methodInfo in methodInfos)
                        {
                            string name = methodInfo.Name;
                            // \b word boundaries keep a method named Add from matching inside
                            // AddCard, and Regex.Escape makes the name match literally.
                            string pattern = "\\b" + Regex.Escape(name) + "\\b";
                            Boolean match = Regex.IsMatch(input, pattern);
                            if (input.Contains("assembly") && input.Contains(type.Name) && match)
                            {
                                foreach (ParameterInfo param in methodInfo.GetParameters())
                                {
                                    __state.PrintLine("parameters types are" + param.ParameterType);
                                }
                                // Invoke ignores the instance for static methods, so the instance
                                // found here matters only for instance methods.
                                object instance = new object();
                                if (type.IsSubclassOf(typeof(Singleton<>)))
                                {
                                    instance = Activator.CreateInstance(type);
                                }
                                else
                                {
                                    Type SingletonType = typeof(Singleton<>);
                                    Type singletonWithComponentType = SingletonType.MakeGenericType(new Type[] { type });
                                    var singleton = Activator.CreateInstance(singletonWithComponentType);
                                    instance = singletonWithComponentType.GetProperty("Instance").GetValue(singleton);
                                }
                                // Every occurrence of these words is removed, so an argument that
                                // contains "assembly", "c#", the type name or the method name
                                // loses that part.
                                string arguments = input.Replace("assembly", "").Replace("c#", "").Replace(type.Name, "").Replace(methodInfo.Name, "");

                                List<string> paramsx = new List<string>();
                                // Splitting on single spaces leaves empty strings between repeated
                                // spaces. The check below drops them, so the tokens are the
                                // remaining words, in order.
                                string[] words = arguments.Split(' ');
                                foreach (string word in words)
                                {
                                    if (word != "" && word != " "&& word != null)
                                    {
                                        paramsx.Add(word.Replace(" ", ""));
                                    }
                                }

                                List<object> inputs = new List<object>();
                                for (int x = 0; x < paramsx.Count && x < methodInfo.GetParameters().Length; x++)
                                {
                                    var current = paramsx[x];
                                    // Tokens are matched to parameters by position. More tokens
                                    // or fewer than parameters are caught by the count check below.
                                    Type parametyp = methodInfo.GetParameters()[x].ParameterType;
                                    object value = current;


                                    // The token "null" gives an optional parameter its default
                                    // value and any other parameter null.
                                    if (current == "null")
                                    {
                                        if (methodInfo.GetParameters()[x].IsOptional)
                                        {
                                            value = methodInfo.GetParameters()[x].DefaultValue;
                                        }
                                        else
                                        {
                                            value = null;
                                        }
                                    }
                                    else
                                    {
                                        // Converts each token by its parameter's type. Types not
                                        // listed here receive the token unchanged as a string, and
                                        // a token that does not parse throws.
                                        if (parametyp == typeof(int))
                                        {
                                            value = int.Parse(current);
                                        }
                                        if (parametyp == typeof(bool))
                                        {
                                            value = bool.Parse(current);
                                        }
                                        if (parametyp == typeof(float))
                                        {
                                            value = float.Parse(current);
                                        }
                                        // Enums are parsed by member name or number,
                                        // case-sensitively. Ability is instead looked up by
                                        // internal or rulebook name, and it becomes null when no
                                        // ability matches.
                                        if (parametyp.IsEnum && parametyp != typeof(DiskCardGame.Ability))
                                        {
                                            value = Enum.Parse(parametyp, current);
                                        }
                                        if (parametyp == typeof(DiskCardGame.Ability))
                                        {
                                            value = ScriptableObjectLoader<AbilityInfo>.allData.Find(info => info.name == current || info.rulebookName == current)?.ability;
                                        }
                                        // Scriptable-object parameters are looked up in the
                                        // matching loader's AllData by object name, and cards also
                                        // by displayed name. No match gives null.
                                        if (parametyp.IsSubclassOf(typeof(SerializedScriptableObject)))
                                        {
                                            Type scriptableObjectLoader = typeof(ScriptableObjectLoader<>);
                                            Type scriptableObjectLoaderType = scriptableObjectLoader.MakeGenericType(new Type[] { parametyp });
                                            var loader = Activator.CreateInstance(scriptableObjectLoaderType);
                                            var allData = scriptableObjectLoaderType.GetProperty("AllData").GetValue(loader);

                                            List<object> list = ((IEnumerable)allData).Cast<object>().ToList();
                                            value = list.Find(obj => (obj as UnityEngine.Object).name == current || (obj as DiskCardGame.CardInfo)?.displayedName == current);
                                        }
                                    }



                                    inputs.Add(value);
                                }
                                // Only an overload whose parameter count equals the token count is
                                // called, so optional parameters cannot be left out on this path.
                                if (methodInfo.GetParameters().Length == paramsx.Count)
                                {
                                    // Results are printed, a coroutine is yielded so this command
                                    // waits for it, and void methods are simply called.
                                    if (!(methodInfo.ReturnType == typeof(IEnumerator) || methodInfo.ReturnType == typeof(void)))
                                    {
                                        __state.PrintLine("result is: " + methodInfo.Invoke(instance, inputs.ToArray()));
                                    }
                                    else
                                    if (methodInfo.ReturnType == typeof(IEnumerator))
                                    {
                                        yield return methodInfo.Invoke(instance, inputs.ToArray());
                                    }
                                    else
                                    if (methodInfo.ReturnType == typeof(void))
                                    {
                                        methodInfo.Invoke(instance, inputs.ToArray());
                                    }
                                }
                                else
                                {
                                    __state.PrintLine("found method of same name with different parameters skipping...");
                                }
                            }
                        }
                    }

                    // Set even when nothing matched, so a line starting with c# never reaches the
                    // other paths.
                    ar = true;
                }



                if (ar == false)
                {

                    // Replays lastexecutedcommand by starting a new ProcessCommand for each count.
                    // Each replay goes through this same postfix with its own random delay and
                    // runs alongside this coroutine instead of being waited for.
                    if (input.StartsWith("Repeat") || input.StartsWith("repeat"))
                    {

                        // Trimmed first, so the space left where "repeat" was removed gives no
                        // empty token: "repeat 3" runs the last command three times.
                        string[] amountstrings = input.Replace("Repeat", "").Replace("repeat", "").Trim().Split();
                        // Each number is applied in turn, so "repeat 2 3" runs the last command
                        // five times. A token that is not a number prints the parse exception and
                        // still counts as 1, so a bare "repeat" runs it once.
                        foreach (string amountstring in amountstrings)
                        {
                            int amount = 1;
                            try
                            {
                                amount = int.Parse(amountstring);


                            }
                            catch (Exception E)
                            {
                                __state.PrintLine(E.ToString());
                            }
                            for (int i = 0; i < amount; i++)
                            {
                                __state.StartCoroutine(__state.ProcessCommand(lastexecutedcommand));
                            }
                        }
                        ar = true;
                    }

                    // commands with several parameters
                    if (ar == false)
                    {
                        // Runs methods of registered types with any number of parameters. The type
                        // name and the method name must each appear as a whole space-separated
                        // word, and every method named in the line runs.
                        if (input.StartsWith("AR"))
                        {
                            foreach (Type type in allcomands)
                            {
                                List<string> words = input.Split(' ').ToList();

                                if (words.Contains(type.Name))
                                {

                                    // Skips methods whose name contains Help. GetMethods also
                                    // returns the public methods every type inherits from object,
                                    // such as ToString, and these can be called the same way.
                                    foreach (MethodInfo method in type.GetMethods().ToList().FindAll(info => !info.Name.Contains("Help")))
                                    {
                                        if (input.Split(' ').Contains(method.Name))
                                        {

                                            // The arguments are passed as strings, and parameters
                                            // left out at the end take their default values. Any
                                            // other count mismatch makes Invoke throw, and each
                                            // branch prints that exception.
                                            List<string> p = input.Replace(type.Name, "").Replace(method.Name, "").Replace("AR", "").Split(' ').ToList().FindAll(s => s != "");
                                            // For "AR cct ModifyCard 2", p is ["2"] and the two
                                            // optional parameters that remain add their defaults,
                                            // giving ("2", "0", "None"). AR is removed wherever it
                                            // appears, so an argument such as ARMOR arrives as
                                            // MOR.
                                            object[] args = p.Cast<object>().Concat(method.GetParameters().Skip(p.Count).Where(param => param.IsOptional).Select(param => param.DefaultValue)).ToArray();
                                            // A new instance is created for every call, so command
                                            // objects keep no state between commands.
                                            object instance = Activator.CreateInstance(type);
                                            foreach (string x in p)
                                            {
                                                Plugin.Log.LogInfo(x);
                                            }
                                            if (!(method.ReturnType == typeof(void) || method.ReturnType == typeof(IEnumerator)))
                                            {
                                                try
                                                {
                                                    __state.PrintLine(method.Invoke(instance, args).ToString());
                                                }
                                                catch (Exception e)
                                                {
                                                    __state.PrintLine(e.ToString());
                                                }
                                            }
                                            else
                                            if (method.ReturnType == typeof(IEnumerator))
                                            {
                                                // Invoked inside the try and run outside it, where a
                                                // yield may stand.
                                                IEnumerator run = null;
                                                try
                                                {
                                                    run = (IEnumerator)method.Invoke(instance, args);
                                                }
                                                catch (Exception e)
                                                {
                                                    __state.PrintLine(e.ToString());
                                                }
                                                // If Invoke threw, run is null, and yielding null
                                                // only waits one frame.
                                                yield return run;
                                            }
                                            else
                                            if (method.ReturnType == typeof(void))
                                            {
                                                try
                                                {
                                                    method.Invoke(instance, args);
                                                }
                                                catch (Exception e)
                                                {
                                                    __state.PrintLine(e.ToString());
                                                }
                                            }

                                            // Marks the input handled only when a method was
                                            // actually called, so an AR line that names no method
                                            // falls through to the later paths.
                                            ar = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // commands taking the whole input as one parameter
                    if (ar == false)
                    {
                        // Whole-input path for one-parameter commands. A registered type name and
                        // a method name must each appear as whole words.
                        foreach (Type type in allcomands)
                        {
                            // commands holds only the current type's name, so matched ends up
                            // containing that name exactly when it appears as a word in the input.
                            List<string> commands = new List<string>() { type.Name };
                            List<string> matched = new List<string>();
                            foreach (string str in input.Split(' '))
                            {
                                if (commands.Contains(str))
                                {
                                    matched.Add(str);
                                }
                            }
                            if (matched.Contains(type.Name))
                            {
                                foreach (MethodInfo method in type.GetMethods().ToList().FindAll(info => !info.Name.Contains("Help")))
                                {
                                    if (input.Split(' ').Contains(method.Name))
                                    {
                                        // The whole remaining text, leading spaces included, is
                                        // passed as the single argument, so only one-parameter
                                        // methods fit this path; for the others the exception
                                        // Invoke throws is printed.
                                        string p = input.Replace(type.Name, "").Replace(method.Name, "");
                                        object instance = Activator.CreateInstance(type);
                                        if (!(method.ReturnType == typeof(void) || method.ReturnType == typeof(IEnumerator)))
                                        {
                                            try
                                            {
                                                __state.PrintLine(method.Invoke(instance, new object[] { p }).ToString());
                                            }
                                            catch (Exception E)
                                            {
                                                __state.PrintLine(E.ToString());
                                            }
                                        }
                                        else
                                        if (method.ReturnType == typeof(IEnumerator))
                                        {
                                            IEnumerator run = null;
                                            try
                                            {
                                                run = (IEnumerator)method.Invoke(instance, new object[] { p });
                                            }
                                            catch (Exception E)
                                            {
                                                __state.PrintLine(E.ToString());
                                            }
                                            yield return run;
                                        }
                                        else
                                        if (method.ReturnType == typeof(void))
                                        {
                                            method.Invoke(instance, new object[] { p });
                                        }
                                        ar = true;
                                    }
                                }
                            }
                        }
                    }







                    if (ar == false)
                    {
                        // Lists the AR and repeat forms, then the console's built-in command list,
                        // then every non-Help method of each registered type with the text from
                        // its Help method. For a method that has none, including those inherited
                        // from object, GetMethod returns null, and the exception it causes is
                        // caught and printed as "description was not found".
                        if (input == "help")
                        {
                            __state.PrintLine("AR <method> (parameters) -- run commands with more than 1 parameter" );
                            __state.PrintLine("repeat amountoftimes -- run previous command");
                            foreach (string str in __state.COMMANDS_LIST)
                            {
                                __state.PrintLine(str);
                                yield return new WaitForSeconds(0.1f);
                            }
                            foreach (Type type in allcomands)
                            {
                                foreach (MethodInfo methodInfo in type.GetMethods().ToList().FindAll(info => !info.Name.Contains("Help")))
                                {
                                    object instance = Activator.CreateInstance(type);
                                    try
                                    {
                                        __state.PrintLine(type.Name + " " + methodInfo.Name + "   --   " + type.GetMethod("Help" + methodInfo.Name).Invoke(instance, new object[] { }));
                                    }
                                    catch (Exception)
                                    {
                                       __state.PrintLine(type.Name + " " + methodInfo.Name + "   --   " + "description was not found");
                                    }
                                    // Spreads about half a second over the methods of one type:
                                    // with 20 listed methods, each line waits 0.025 seconds.
                                    yield return new WaitForSeconds(0.5f/(type.GetMethods().ToList().FindAll(info => !info.Name.Contains("Help")).Count));
                                }
                            }
                        }
                        else
                        {
                            // help followed by a word. AR and repeat are checked first. Otherwise
                            // every method whose name appears anywhere in the input is described,
                            // so "help ScrPrint" describes both ScrPrint and Print.
                            if (input.StartsWith("help"))
                            {
                                if (input.Contains("AR"))
                                {
                                    __state.PrintLine("AR <method> (parameters) -- run commands with more than 1 parameter");
                                }
                                else if (input.Contains("repeat") || input.Contains("Repeat"))
                                {
                                    __state.PrintLine("repeat amountoftimes -- run previous command"); 
                                }
                                else
                                {
                                    foreach (Type type in allcomands)
                                    {
                                        foreach (MethodInfo methodInfo in type.GetMethods().ToList().FindAll(info => !info.Name.Contains("Help")))
                                        {
                                            if (input.Contains(methodInfo.Name))
                                            {
                                                object instance = Activator.CreateInstance(type);
                                                // Here a missing Help method yields null through ?.,
                                                // so the fallback text is printed without any
                                                // exception.
                                                __state.PrintLine((string)type.GetMethod("Help" + methodInfo.Name)?.Invoke(instance, new object[] { }) ?? "description was not found");
                                            }
                                        }
                                    }
                                }
                            }
                            else if (input.ToLowerInvariant().StartsWith(Localization.Translate("clear").ToLowerInvariant()))
                            {
                                __state.output.Clear();
                            }
                            else if (input.StartsWith("echo "))
                            {
                                __state.PrintLine(input.Replace("echo ", ""));
                            }
                            else if (input == "cd ..")
                            {
                                // Goes straight back to the root of the fake directory tree,
                                // whatever the current depth.
                                __state.currentDir = __state.directoryTree;
                            }
                            else if (input.StartsWith("cd "))
                            {
                                // The name is searched from the root, not from the current
                                // directory. Only entries that have a subDirs list can become the
                                // current directory.
                                string path = input.Replace("cd ", "");
                                CommandLineInterface.FakeDirectory dirWithName = __state.GetDirWithName(__state.directoryTree, path);
                                if (dirWithName != null && dirWithName.subDirs != null)
                                {
                                    __state.currentDir = dirWithName;
                                }
                                else
                                {
                                    __state.PrintLine(Localization.Translate("Cannot find the specified path."));
                                }
                            }
                            else if (input == "ls")
                            {
                                // Prints the names of the current directory's direct entries, and
                                // nothing when it has no subDirs list.
                                if (__state.currentDir.subDirs != null)
                                {
                                    foreach (CommandLineInterface.FakeDirectory fakeDirectory in __state.currentDir.subDirs)
                                    {
                                        __state.PrintLine(fakeDirectory.name);
                                    }
                                }
                            }
                            else if (input.StartsWith("cat ") || input.StartsWith("view ") || input.StartsWith("less ") || input.StartsWith("open "))
                            {
                                string path = input.Replace("cat ", "").Replace("view ", "").Replace("less ", "").Replace("open ", "");
                                CommandLineInterface.FakeDirectory dirWithName = __state.GetDirWithName(__state.directoryTree, path);
                                // Only an entry named log.txt has contents, and its text comes
                                // from GetOldDataText.
                                if (dirWithName != null && dirWithName.name == "log.txt")
                                {
                                    __state.PrintLine(__state.GetOldDataText());
                                }
                                else if (dirWithName != null && dirWithName.subDirs != null)
                                {
                                    __state.PrintLine(Localization.Translate("Not a file."));
                                }
                                else
                                {
                                    __state.PrintLine(Localization.Translate("Contents cannot be shown."));
                                }
                            }
                            else if (input.StartsWith("decode ") || input.StartsWith("decrypt "))
                            {
                                // Only the exact name log.txt can be decoded; any other name does
                                // nothing.
                                if (input.Replace("decode ", "").Replace("decrypt ", "") == "log.txt")
                                {
                                    __state.PrintLine(Localization.Translate("Enter cipher:"));
                                    
                                    __state.keyboardInput.enabled = true;
                                    // Clearing EnterPressed stops the key from being submitted as
                                    // a new command. The wait then polls EnteredInput, and
                                    // afterwards only OnCommandEntered is subscribed again.
                                    __state.keyboardInput.EnterPressed = null;
                                    yield return new WaitUntil(delegate
                                    {
                                        return __state.keyboardInput.EnteredInput;
                                    });
                                    __state.keyboardInput.EnterPressed += __state.OnCommandEntered;
                                    string encrypted = __state.GetOldDataText();
                                    string rest = "";
                                    // Only the first line is decrypted, and the rest is appended
                                    // unchanged. For "abc\ndef", encrypted is "abc" and rest is
                                    // "\ndef".
                                    if (encrypted.Contains("\n"))
                                    {
                                        int newline = encrypted.IndexOf("\n");
                                        rest = encrypted.Substring(newline, encrypted.Length - newline);
                                        encrypted = encrypted.Substring(0, newline);
                                    }
                                    // The entered text serves as the key. The decrypted first line
                                    // plus the unchanged rest becomes currentOldDataText, which
                                    // save can then keep.
                                    string decrypted = SimpleCryptoUtil.Decrypt(encrypted, __state.keyboardInput.KeyboardInput);
                                    __state.currentOldDataText = decrypted + rest;
                                    // Printed line by line so each line becomes its own console
                                    // entry.
                                    using (StringReader stringReader = new StringReader(__state.currentOldDataText))
                                    {
                                        string line = string.Empty;
                                        do
                                        {
                                            line = stringReader.ReadLine();
                                            if (line != null)
                                            {
                                                __state.PrintLine(line);
                                            }
                                        }
                                        while (line != null);
                                    }
                                    __state.keyboardInput.Reset();
                                }
                            }
                            else if (input.StartsWith("save "))
                            {
                                if (input.Replace("save ", "") == "log.txt")
                                {
                                    __state.PrintLine("Saved log.txt");
                                    // Keeps the current text of log.txt, decrypted if decode has
                                    // run, as the saved text.
                                    __state.savedOldDataText = __state.currentOldDataText;
                                }
                            }
                            else if (input.StartsWith("rm "))
                            {
                                string path = input.Replace("rm ", "");
                                // Any path containing "inscryption", in any case, quits the
                                // application.
                                if (path.ToLowerInvariant().Contains("inscryption"))
                                {
                                    Application.Quit();
                                }
                                else if (path.ToLowerInvariant() == "old_data")
                                {
                                    // The first attempt shows a warning and removes output entry 0
                                    // after 0.15 seconds. didSpookyRmMessage stops that from
                                    // repeating, and every attempt ends with the second message.
                                    if (!__state.didSpookyRmMessage)
                                    {
                                        __state.PrintLine(Localization.Translate("You must not do that."));
                                        yield return new WaitForSeconds(0.15f);
                                        __state.output.RemoveAt(0);
                                    }
                                    __state.didSpookyRmMessage = true;
                                    __state.PrintLine(Localization.Translate("You cannot do that."));
                                }
                                else if (path.ToLowerInvariant() == "savedata")
                                {
                                    // Asks for y or n using the same Enter-handler swap as decode.
                                    // Either answer only prints a reply, and nothing in this
                                    // branch deletes save data.
                                    __state.PrintLine(Localization.Translate("Really delete all save data? (y/n)"));
                                    __state.keyboardInput.enabled = true;
                                    __state.keyboardInput.EnterPressed = null;
                                    yield return new WaitUntil(delegate
                                    {
                                        return __state.keyboardInput.EnteredInput;
                                    });
                                    __state.keyboardInput.EnterPressed += __state.OnCommandEntered;
                                    if (__state.keyboardInput.KeyboardInput == "y")
                                    {
                                        __state.PrintLine(Localization.Translate("You are brave."));
                                    }
                                    else if (__state.keyboardInput.KeyboardInput == "n")
                                    {
                                        __state.PrintLine(Localization.Translate("You are coward."));
                                    }
                                    __state.keyboardInput.Reset();
                                }
                                else if (__state.GetDirWithName(__state.directoryTree, path) != null)
                                {
                                    // Marks the entry as deleted in place: the name becomes
                                    // <DELETED>, and a null subDirs means cd can no longer enter
                                    // it.
                                    CommandLineInterface.FakeDirectory dirWithName = __state.GetDirWithName(__state.directoryTree, path);
                                    dirWithName.name = "<DELETED>";
                                    dirWithName.subDirs = null;
                                }
                                else
                                {
                                    __state.PrintLine(Localization.Translate("Cannot find the specified path."));
                                }
                            }
                            else
                            {
                                // Any other input is answered with the console's own output for
                                // miscellaneous commands.
                                __state.PrintLine(__state.GetOutputForMiscCommand(input));
                            }
                        }
                    }
                }

                // Stored after every run, whichever path handled the input, so repeat can replay
                // it.
                lastexecutedcommand = input;
                // Re-enables typing, which was turned off at the start of this coroutine.
                __state.keyboardInput.enabled = true;
                yield break;
            }
        }


    }
}
