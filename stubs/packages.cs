// Stand-ins for the outside packages the scripts name: NGUI's UILabel and UISprite widgets, the
// standard assets' AICharacterControl, and the vehicle asset's BikeControl and VehicleControl.
// Only the members the scripts use; the controllers do nothing here, as nothing drives them.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text; }
public class UISprite : MonoBehaviour { public float fillAmount = 1; }
public class AICharacterControl : MonoBehaviour { }
public class BikeControl : MonoBehaviour { }
public class VehicleControl : MonoBehaviour { }
