namespace Assets._02.Scripts.Data
{
    public class StaminaSyncronizer
    {
    }
}
