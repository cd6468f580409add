namespace CarDerby2017 {
    // What a person is doing; a spawned person starts in FreeWalk.
    public enum PersonMode { Walk, WalkTowardsCar, Drive, FreeWalk, Busy }
}
