// Stand-in for NGUI 3's UISlider (NGUI is not rebuilt): a progress bar (value 0..1).
public class UISlider : UIProgressBar
{
}
