/*
 * One intro scene step: image, text, text output type and a print time in seconds.
 */
namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// 인트로 장면 인덱스 스펙
    /// </summary>   
    public class IntroSceneSpec
    {
        public int      UniqueID;
        public string   SceneImage;
        public int      TextOutputType;
        public string   SceneText;
        public int      PrintTimeInS;
    }
}
