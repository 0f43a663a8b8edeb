// Stand-in for CTTDemoManager, a bought text-effect demo that the game-over screen switches on:
// a plain behaviour that renders nothing here.
public class CTTDemoManager : UnityEngine.MonoBehaviour { }
