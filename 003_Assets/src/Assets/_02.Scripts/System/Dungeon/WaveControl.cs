public class WaveControl
{
}
