public class SpeechSpecManager
{
}
