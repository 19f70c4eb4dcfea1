public class Flag<T>
{
}
