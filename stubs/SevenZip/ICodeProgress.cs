// Stand-in for the LZMA SDK's ICodeProgress (SevenZip): told how far a Code call has got.
namespace SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }
}
