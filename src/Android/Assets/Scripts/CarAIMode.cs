namespace CarDerby2017
{
    // An enemy car either attacks its target or roams round the ring.
    public enum CarAIMode { AttackMode, FreePlayMode }
}
