/*
 * Contract with two members: reload the whole job list, or apply one job data structure.
 */
namespace TelveTix
{
    public interface iJobList
    {
        void RefreshJobList();
        void Update(TsJobData.JobDataStructure jobStruct);
    }
}
