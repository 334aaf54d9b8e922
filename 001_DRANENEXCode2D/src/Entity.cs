/*
 * Fields shared by the encode and decode entities. Each starts null, which EncodeEntity.GetContent
 * treats as absent and leaves out of the encoded content.
 */
namespace DRANENEX.Code2D
{
    public class Entity
    {
        protected internal string digit=null;
        protected internal string customerId=null;
        protected internal string digitType = null;
        protected internal string productNo=null;
        protected internal string boxType=null;
        protected internal string boxMax=null;
        protected internal string boxCurrent=null;
        protected internal string produceBatchNo = null;
        protected internal string produceLineNo = null;
        protected internal string produceDate = null;
        protected internal string produceFactoryNo = null;
    }
}
