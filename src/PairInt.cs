/// <summary>
/// Value type holding two ints, copied on assignment, unlike the generic PairData class.
/// </summary>
public struct PairInt {
    public int first;
    public int second;

    public PairInt(int first, int second) {
        this.first = first;
        this.second = second;
    }
}
