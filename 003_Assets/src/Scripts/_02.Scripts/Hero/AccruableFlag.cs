public class AccruableFlag<T>
{
}
