/*
 * A play-mode test bench for project helpers. Each method carries an Odin button that is disabled
 * in edit mode, so it can only run while the game plays. The buttons try a string trim, a weighted
 * random pick repeated a hundred times and a camera shake, logging or showing the result. The
 * serialized test fields are only there to be set in the Inspector.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

[DisallowMultipleComponent]
public class Demo : MonoBehaviour 
{
	#region [Serialize Field]

	[SerializeField]
	private bool _testBool;

	[SerializeField]
	private int _testInt;

	[SerializeField]
	private float _testFloat;

	[SerializeField]
	private string _testString;

	[SerializeField]
	private Vector2 _testVector2;

	[SerializeField]
	private Vector3 _testVector3;

	[SerializeField]
	private GameObject _testGameObject;

	[SerializeField]
	private GameObject _testPrefab;

	[SerializeField]
	private Transform _testTransform;

	[SerializeField]
	private RectTransform _testRectTransform;

	[SerializeField]
	private Image _testImage;

	[SerializeField]
	private Button _testButton;

	[SerializeField]
	private ScrollRect _testScrollRect;

	[SerializeField]
	private Scrollbar _testScrollbar;

	[SerializeField]
	private Slider _testSlider;

	[SerializeField]
	private TextMeshProUGUI _testTextMeshProUGUI;

	#endregion
	
	#region [Awake / Start / Update]

	// Use this for early initalization.
	private void Awake()
	{

	}
	

	// Use this for initialization.
	private void Start() 
	{
		
	}
	

	// Update is called once per frame.
	private void Update()
	{
		
	}

	#endregion

	#region [Button Methods]

	[DisableInEditorMode]
	[Button("First Demo Method", ButtonSizes.Small)]
	public void FirstDemoMethod()
	{
		string str = "demoooo";
		// Keeps what stands before the first "o": the log shows "dem".
		str = str.RemoveEverythingAfterFirst("o");
		Debug.Log(str);
	}

	[DisableInEditorMode]
	[Button("Second Demo Method", ButtonSizes.Small)]
	public void SecondDemoMethod()
	{
		// Three weights that add up to 1.0, one per enemy label. If the pick follows the weights,
		// about 58 of the 100 draws log the weak enemy, 36 the medium one and 6 the hard one.
		float[] probabilitiesArray = new float[3] { 0.58f, 0.36f, 0.06f };

		// Each pass draws on its own, so the log shows the spread over 100 picks; an index other
		// than 0, 1 or 2 logs nothing.
		for(int i = 0; i < 100; i++)
		{
			int selectionIndex = RandomExtension.FitnessProportionateSelection(probabilitiesArray);
			if(selectionIndex == 0)
			{
				Debug.Log("Weak Enemy");
			}
			else if(selectionIndex == 1)
			{
				Debug.Log("Medium Enemy");
			}
			else if(selectionIndex == 2)
			{
				Debug.Log("Hard Enemy");
			}
		}
	}

	[DisableInEditorMode]
	[Button("Third Demo Method", ButtonSizes.Small)]
	public void ThirdDemoMethod()
	{
		// These settings are handed to GameController.ShakeCamera. Pressing the button again while
		// a shake is still running does nothing, because ShakeCamera returns early until the
		// previous tween completes.
		float duration = 0.3f;
		float strength = 0.25f;
		int vibrato = 15;
		float randomness = 90;

		GameController.Instance.ShakeCamera(duration, strength, vibrato, randomness);
	}
	
	#endregion
}
