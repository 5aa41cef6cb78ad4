public struct RegularData {
    public RegularType type;
    public int amount;
    public string amountString;
    public string name;
    public string texture; //can be a boooster or a material name
    public int idx;

    //Generic store value for whatever is needed
    public string additionalData;

    public string GetDescription() {
        string description = string.Empty;
        return description;
    }


    /// <summary>
    /// Use this so amountString stays in step with amount. Being a struct, calling it on a copy
    /// leaves the original unchanged.
    /// </summary>
    public void UpdateAmount(int newAmount)
    {
        this.amount = newAmount;
        this.amountString = Utilities.AddCommas(this.amount);
    }
}
