namespace ImportGeometry
{
    static class Translation
    {
        
        [System.Serializable]
        public class IdPair
        {
            public string faceID { get; set; }
            public long objectID { get; set; }
            /// <summary>
            /// Parameterless constructor lets serializers that set properties create an instance
            /// first.
            /// </summary>
            public IdPair() { }
            public IdPair(string faceID, long objectID )
            {
                this.faceID = faceID; this.objectID = objectID;
            }

        }
    }
}
