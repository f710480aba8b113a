/*
 * Holds one blind level: small blind, big blind, ante and length in minutes, set only through a
 * constructor. The three-argument form sets the ante to 0.
 */
namespace MyServer
{
  public class Blind
  {
    public int Sb { get; private set; }
    public int Bb { get; private set; }
    public int Ante { get; private set; }
    public int Minutes { get; private set; }
    public Blind(int _sb, int _bb, int _ante, int _minutes){
      Sb = _sb;
      Bb = _bb;
      Ante = _ante;
      Minutes = _minutes;
    }
    public Blind(int _sb, int _bb, int _minutes){
      Sb = _sb;
      Bb = _bb;
      Ante = 0;
      Minutes = _minutes;
    }
  }
}
