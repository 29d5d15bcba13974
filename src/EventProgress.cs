// The player's progress in the game events as the server keeps it: fish caught for each of the six
// targets of the catch event (cb and ob kinds) with their totals, the first-charge and login flags,
// cash charged, and fish caught for the grade (star) event.
[System.Serializable]
public struct EventProgress
{
    public int _fish_cb_1;
    public int _fish_cb_2;
    public int _fish_cb_3;
    public int _fish_cb_4;
    public int _fish_cb_5;
    public int _fish_cb_6;
    public int _fish_cb_count;

    public int _fish_ob_1;
    public int _fish_ob_2;
    public int _fish_ob_3;
    public int _fish_ob_4;
    public int _fish_ob_5;
    public int _fish_ob_6;
    public int _fish_ob_count;

    public int _first_charge_google;
    public int _first_charge_gf;
    public int _first_charge_ios;
    public int _push_login;
    public int _cash_charge;
    public int _fish_star;
}
