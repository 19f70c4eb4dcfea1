public class MaterialContainer
{
}
