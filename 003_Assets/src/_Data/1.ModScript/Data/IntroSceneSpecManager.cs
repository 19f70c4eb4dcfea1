public class IntroSceneSpecManager
{
}
