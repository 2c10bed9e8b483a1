using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
public class UIController : MonoBehaviour
{
    private AudioSource AS_BGM;
    float f_BGMVolume;
    public Slider Slider_BGMVolume;


    private void Awake()
    {
        // The controller persists across scene loads; the BGM source is looked up again once the
        // one held is gone.
        DontDestroyOnLoad(gameObject);   
    }

    private void Start()
    {
        AS_BGM = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (AS_BGM == null) AS_BGM = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();
        // The slider value is copied to the volume every frame, so the slider is the only volume
        // control.
        AS_BGM.volume = Slider_BGMVolume.value;
        
    }
}
