using System;
using System.IO;
using SharedClasses;
using BaseServer.Core.SAL.Helper;
using Android.Graphics;
using Android.Media;

namespace BaseServer.Core.Android.Helper
{
    public class ImageFileReader : IImageFileReader, SharedClasses.DependencyResolver.IDependencyService
    {
        [ThreadStatic]
        private static bool retryingAfterOutOfMemory;

        public ImageFileReader()
        {
        }

        /// <summary>
        /// creates an image scaled to fit into the box
        /// defined by width and height taking account 
        /// for rotation and orientation
        /// Returns null on error
        /// </summary>
        /// <param name="filename">file to scaled</param>
        /// <param name="keepAspectRatio">desired scaling</param>
        /// <param name="allowEnlarge">not used</param>
        /// <param name="width">box width</param>
        /// <param name="height">box height</param>
        /// <returns></returns>
        public Stream ScaledImage(string filename, 
            bool keepAspectRatio, bool allowEnlarge, 
            int width, int height = -1)
        {
            if (!keepAspectRatio || height < 0) {
                return ImageCroppedSquare(filename, width);
            } else {
                return ImageScaledKeepAspectRatio(filename, width, height);
            }
        }

        private static int GetOrientationDegrees(string filename)
        {
            try {
                ExifInterface exif = new ExifInterface(filename);
                int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Normal);

                int degrees = 0;
                switch (orientation) {
                    case (int)Orientation.Rotate90:
                        degrees = 90;
                        break;
                    case (int)Orientation.Rotate180:
                        degrees = 180;
                        break;
                    case (int)Orientation.Rotate270:
                        degrees = 270;
                        break;
                }

                return degrees;
            } catch (System.Exception e) {
                Logging.LogError("Unable to read orientation from image: "+e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Get a matrix which rotates the image as specified in filename's 
        /// metadata. Of course this requires that the file was created with
        /// orientation metadata... Check your camera app settings to ensure
        /// that this is the case...
        /// </summary>
        /// <returns>The orientation matrix.</returns>
        /// <param name="filename">Filename.</param>
        private static Matrix GetOrientationMatrix(string filename)
        {
            var myMatrix = new Matrix();

            int degrees = GetOrientationDegrees(filename);
            if (degrees != 0) {
                myMatrix.PreRotate(degrees);
            }

            return myMatrix;
        }


        /// <summary>
        /// From http://developer.android.com/training/displaying-bitmaps/load-bitmap.html
        /// </summary>
        /// <returns>The in sample size.</returns>
        /// <param name="options">Options.</param>
        /// <param name="reqWidth">Req width.</param>
        /// <param name="reqHeight">Req height.</param>
        public static int CalculateInSampleSize (BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            if (height > reqHeight || width > reqWidth) {

                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps
                // height or width larger than the requested height or width.
                while ((halfHeight / (inSampleSize*2)) > reqHeight
                    || (halfWidth / (inSampleSize*2)) > reqWidth) {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        public Stream ImageCroppedSquare(string filename, int squareWidth)
        {
            var fi = new FileInfo(filename);
            if (!fi.Exists) {
                Logging.LogError("Can't create cropped square version of file <{0}>, as it doesn't exist.",
                    filename);
                return null;
            }

            try {
                BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };

                using (var matrix = GetOrientationMatrix(filename)) {
                    // read the file into a buffer
                    // check that it's not bigger than 16MB (more will probably bring down the app
                    // and just wait for the day that Android decides it can't open the file...
                    var imageData = System.IO.File.ReadAllBytes(filename);
                    if (imageData.Length > 16 * 1024 * 1024) {
                        return null;
                    }


                    using (BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options)) {

                        // default to selecting a square from the centre of the image file.
                        int moveByWidthInPixel, moveByHeightInPixel;
                        int outputWidth;

                        if (options.OutWidth > options.OutHeight) {
                            // landscape
                            moveByWidthInPixel = options.OutWidth - options.OutHeight;
                            moveByWidthInPixel /= 2; // half from one end half from the other
                            moveByHeightInPixel = 0;
                            outputWidth = options.OutHeight;
                        } else if (options.OutHeight > options.OutWidth) {
                            // portrait
                            moveByHeightInPixel = options.OutHeight - options.OutWidth;
                            moveByHeightInPixel /= 2;
                            moveByWidthInPixel = 0;
                            outputWidth = options.OutWidth;
                        } else {
                            moveByWidthInPixel = moveByHeightInPixel = 0;
                            outputWidth = options.OutWidth;
                        }

                        // prevent accessing outside of the actual image bounds
                        outputWidth = System.Math.Min(outputWidth, options.OutWidth - 1);
                        outputWidth = System.Math.Min(outputWidth, options.OutHeight - 1);

                        int inSampleSize = 1;
                        while (outputWidth / (inSampleSize * 2) > squareWidth) {
                            inSampleSize *= 2;
                        }

                        // load with sample size for resizing
                        options.InSampleSize = inSampleSize;
                        options.InJustDecodeBounds = false;

                        using (var decodedImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options)) {
                            if (decodedImage == null) {
                                Logging.LogError("Could not decode file + " + filename);
                                return null;
                            }

                            // adapt move and output height to target size
                            moveByWidthInPixel /= inSampleSize;
                            moveByHeightInPixel /= inSampleSize;
                            outputWidth /= inSampleSize;

                            // now crop the square (numbers could be a bit off
                            // but in most cases this is no issue)
                            // apply the orientation matrix int the process
                            using (Bitmap ScaledDown = Bitmap.CreateBitmap(decodedImage,
                                moveByWidthInPixel, moveByHeightInPixel,
                                outputWidth, outputWidth, matrix, true)) {
                                // free memory
                                decodedImage.Recycle();
                                decodedImage.Dispose();

                                // now rescale to hit the desired target size
                                Matrix resizeMatrix = new Matrix();
                                // Create an Object which will "fit" the source into the target and center it
                                resizeMatrix.SetRectToRect(
                                    new RectF(0, 0, ScaledDown.Width, ScaledDown.Height),
                                    new RectF(0, 0, squareWidth, squareWidth),
                                    Matrix.ScaleToFit.Center);

                                using (var dstBmp = Bitmap.CreateBitmap(ScaledDown, 0, 0, ScaledDown.Width, ScaledDown.Height, resizeMatrix, true)) {
                                    ScaledDown.Recycle();
                                    ScaledDown.Dispose();

                                    Logging.LogDebug("ImageCroppedSquare: Requested was {0} pixels, created {1} pixels",
                                        squareWidth, dstBmp.Width);

                                    Stream retval = EncodeThumbAndDispose(dstBmp, filename);
                                    dstBmp.Dispose();

                                    return retval;
                                }
                            }
                        }
                    }
                }
            } catch (Java.Lang.OutOfMemoryError oome) {
                Logging.LogError("Out of memory errory creating cropped square image version of {0}: {1}.",
                    filename, oome);

                GC.Collect();
                if (retryingAfterOutOfMemory) {
                    return null;
                }
                retryingAfterOutOfMemory = true;
                try {
                    return ImageCroppedSquare(filename, squareWidth);
                } finally {
                    retryingAfterOutOfMemory = false;
                }
            } catch (System.Exception e) {
                Logging.LogError("Unable to create cropped square image version of {0}: {1}.",
                    filename, e);
                return null;
            }
        }

        private static Stream EncodeThumbAndDispose(Bitmap bitmap, string originalFilename)
        {
            // sanity checks and pass
            if (bitmap == null) {
                Logging.LogError("Could not decode file + " + originalFilename);
                GC.Collect();
                return null;
            }

            // and encode a memory stream
            MemoryStream outputMemoryStream = new MemoryStream();

            Bitmap.CompressFormat compression;
            if (originalFilename.EndsWith("png", StringComparison.OrdinalIgnoreCase)) {
                compression = Bitmap.CompressFormat.Png;
            } else {
                compression = Bitmap.CompressFormat.Jpeg;
            }

            bitmap.Compress(compression, 75, outputMemoryStream);
            outputMemoryStream.Seek(0, System.IO.SeekOrigin.Begin);

            // free memory
            bitmap.Recycle();
            bitmap.Dispose();

            // pass open memory stream to caller who is responsible
            // for clearing it out...
            return outputMemoryStream;
        }

        public Stream ImageScaledKeepAspectRatio(string filepath, int maxWidth, int maxHeight)
        {
            // use setInSampleSize to load a smaller undistorted image
            // e.g. keep aspect ratio!
            // https://developer.android.com/training/displaying-bitmaps/load-bitmap.html

            var fi = new FileInfo(filepath);
            if (!fi.Exists) {
                Logging.LogError("Can't create scaled version of file <{0}>, as it doesn't exist.",
                    filepath);
                return null;
            }

            try {
                BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };

                using (BitmapFactory.DecodeFile(filepath, options)) {
                    if (options.OutWidth < maxWidth) {
                        maxWidth = options.OutWidth;
                    }

                    if (options.OutHeight < maxHeight) {
                        maxHeight = options.OutHeight;
                    }

                    // Calculate inSampleSize

                    float requiredHScaleFactor = (float)maxWidth / (float)options.OutWidth;
                    float requiredVScaleFactor = (float)maxHeight / (float)options.OutHeight;

                    // it does not matter which factor is applied, as keep aspect ration
                    // is set to active any scale factor will be ok. We thus use the smaller
                    // of both.
                    float appliedFactor = System.Math.Min(requiredHScaleFactor, requiredVScaleFactor);

                    int appliedWidth = (int)(appliedFactor * options.OutWidth);
                    int appliedHeight = (int)(appliedFactor * options.OutHeight);

                    // if image is in landscape format but shown in portrait orientation
                    // swap height and width
                    int rotationDegrees = GetOrientationDegrees(filepath);

                    if (rotationDegrees == 90 || rotationDegrees == 270) {
                        int tmp = appliedHeight;
                        appliedHeight = appliedWidth;
                        appliedWidth = tmp;
                    }

                    options.InSampleSize = CalculateInSampleSize(options, appliedWidth, appliedHeight);

                    options.InJustDecodeBounds = false;

                    using (var decodedImage = BitmapFactory.DecodeFile(filepath, options)) {
                        if (decodedImage == null) {
                            Logging.LogError("Unable to read image file {0}.", filepath);
                            return null;
                        }

                        using (Matrix myMatrix = new Matrix()) {
                            // rotate the image as given in its orientation metadata
                            if (rotationDegrees != 0) {
                                myMatrix.PreRotate(rotationDegrees);
                            }

                            using (var dstBmp = Bitmap.CreateBitmap(decodedImage,
                                0, 0,
                                decodedImage.Width, decodedImage.Height,
                                myMatrix, true)) {
                                Stream retval = EncodeThumbAndDispose(dstBmp, filepath);
                                decodedImage.Dispose();

                                return retval;
                            }
                        }
                    }
                }
            } catch (Java.Lang.OutOfMemoryError oome) {
                Logging.LogError("Out of memory errory creating scaled image version of {0}: {1}.",
                    filepath, oome);

                GC.Collect();
                if (retryingAfterOutOfMemory) {
                    return null;
                }
                retryingAfterOutOfMemory = true;
                try {
                    return ImageScaledKeepAspectRatio(filepath, maxWidth, maxHeight);
                } finally {
                    retryingAfterOutOfMemory = false;
                }
            } catch (System.Exception e) {
                Logging.LogError("Unable to create scaled image version of {0}: {1}.",
                    filepath, e);
                return null;
            }
        }
    }
}
