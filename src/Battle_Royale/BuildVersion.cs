 /*
  * Holds a three-part version; fields 2, 0 and 15 print as "2.0.15".
  */
 namespace Battle_Royale
{

    public struct BuildVersion
    {
        public int major;
        public int minor;
        public int revnum;

        public override string ToString()
        {
            return $"{major}.{minor}.{revnum}";
        }
    }
}
