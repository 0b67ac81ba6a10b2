/*
 * File categories used to classify nodes, with a fallback for unknown types.
 */
namespace Mobile.Extensions.FolderFileNodeExtensions
{
    enum ExtendedFileType
    {
        ImageFile,
        MSWordFile,
        VideoFile,
        MSPowerPoint,
        PDF,
        AudioFile,
        MSExcel,
        UnknownFileNodeType
    }
}
