// Stand-in for NGUI's UISlider: a progress bar the player can drag (the game reads and sets its value).
public class UISlider : UIProgressBar
{
}
