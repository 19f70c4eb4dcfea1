public class SpeechGenerator
{
}
