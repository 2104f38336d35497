// Stand-in for the iTween package, not the package: an empty component type.
public class iTween : UnityEngine.MonoBehaviour { }
