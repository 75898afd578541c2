namespace DraftAngleAnalysisPlugin
{
    /// <summary>
    /// An entry of the frame list: the viewer's frame id, shown by its user id.
    /// </summary>
    public class XViewReferenceFrameId
    {
        private string userID;
        private int    id;

        public XViewReferenceFrameId(string userID, int id)
        {
            this.userID = userID;
            this.id     = id;
        }

        public int Id
        {
            get { return id; }
        }

        public override string ToString()
        {
            return userID;
        }
    }
}
