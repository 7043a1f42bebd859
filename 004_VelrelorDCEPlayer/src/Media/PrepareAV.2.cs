using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using BradeNix.EventFile;
using BradeNix.EventFile.EnumTypes;
using BradeNix.EventFile.InternalForms;
using BradeNix.EventFile.Domain;
using Velrelor.DCE.Player.Media;

namespace Velrelor.DCE.Player.Media
{
    internal class PrepareAV
    {
        int _videoWidth = 640;
        int _videoHeight = 352;

        private string _exportLogo = null;

        #region Properties

        private IEventFile _eventFile { get; set; }
        private string _dceFullFileNameNoExtension { get; set; }
        private DCEInfo _dceInfo { get; set; }

        private int? _framerate { get; set; }

        private FfmpegSupport _ffmpegSupport { get; set; }
        private G726Support _g726Support { get; set; }
        private AppOptions _appOptions { get; set; }

        private enum SourceVideoFormat
        {
            H264, //AVC
            MPEG4Part2
        };

        private enum SourceAudioFormat
        {
            OGG,
            G726
        };

        #endregion

        #region Methods

        public PrepareAV(AppOptions appOptions, IEventFile eventFile, string dceFileName, DCEInfo dceInfo)
        {
         
            int fileVersion = eventFile.GetFileVersion();
            if (fileVersion < 302)
            {
                throw new Exception(string.Format("DCE file version {0} is too old, this program requires versions {1} and later.", fileVersion, 302));
            }

            _appOptions = appOptions;
            _eventFile = eventFile;
            _dceInfo = dceInfo;
            _dceFullFileNameNoExtension = Path.GetFileNameWithoutExtension(dceFileName);

            _ffmpegSupport = new FfmpegSupport(_appOptions);
            _g726Support = new G726Support(_appOptions);
            string logoPath = System.IO.Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "SupportFiles", "logo_mark.png");
            if (!string.IsNullOrEmpty(logoPath))
            {
                _exportLogo = logoPath;
            }
            else
            {
                _exportLogo = string.Empty;
            }

            var evtcInfo = _dceInfo.EvtcData;
            if (evtcInfo != null && (evtcInfo.VideoData != null || evtcInfo.VideoInteriorData != null))
            {
                _framerate = Math.Max(evtcInfo.VideoData.FrameRateToFPS(), evtcInfo.VideoInteriorData.FrameRateToFPS());
            }
            else
            {
                _framerate = (int)(1000 / _dceInfo.FrameInterval().TotalMilliseconds);
            }
        }

        public string PrepareAudioFile(string form)
        {
            //Get source G726 audio
            string audioFilename = string.Empty;
            if (_eventFile.HasAudioData())
            {
                byte[] rawFormBytes = _eventFile.GetRawAudioData();
                DataHeader dataHeader = new DataHeader(new MemoryStream(rawFormBytes));

                SourceAudioFormat sourceFormat = GetAudioFormat(form);
                string g726Extension = sourceFormat == SourceAudioFormat.G726 ? ".g726" : ".ogg";

                string audioPath = Path.Combine(_appOptions.VideoCachePath, _dceFullFileNameNoExtension + "_" + form);
                audioFilename = audioPath + g726Extension;

                FileStream audioTemp = File.OpenWrite(audioFilename);
                int startIdx = (int)dataHeader.DataHeaderOffset;
                
                if (sourceFormat == SourceAudioFormat.G726 && _dceInfo.FirstAudioFromTriggerMs != 0 && startIdx == 0)
                {
                    if (Math.Abs(Math.Round((double)(_dceInfo.FirstAudioFromTriggerMs - _dceInfo.FirstFrameOffsetFromTriggerMs))) > 40)
                    {
                        int arrSize = (int)_dceInfo.EventLength.TotalMilliseconds * 4;
                        byte[] rawAudio = new byte[arrSize];

                        if (_dceInfo.FirstAudioFromTriggerMs < _dceInfo.FirstFrameOffsetFromTriggerMs)
                        {
                            int diff = (Math.Abs(_dceInfo.FirstFrameOffsetFromTriggerMs - _dceInfo.FirstAudioFromTriggerMs)) * 4;
                            Buffer.BlockCopy(rawFormBytes,
                                diff,
                                rawAudio,
                                0,
                                Math.Min(rawAudio.Length, rawFormBytes.Length - diff));

                            rawFormBytes = rawAudio;
                        }
                        else
                        {
                            Buffer.BlockCopy(rawFormBytes, 0, rawAudio, 0, Math.Min(rawAudio.Length, rawFormBytes.Length));
                            int actualPreAlarm = Math.Abs(_dceInfo.FirstFrameOffsetFromTriggerMs);
                            Int32 actualPostAlarm = (int)(_dceInfo.EventLength.TotalMilliseconds);

                            if (actualPostAlarm - actualPreAlarm >= 0)
                            {
                                actualPostAlarm = actualPostAlarm - actualPreAlarm;
                            }

                            var audioPreAlarm = _dceInfo.FirstAudioFromTriggerMs;
                            var audioPostAlarm = (int)_dceInfo.EventLength.TotalMilliseconds - (Math.Abs(audioPreAlarm));

                            Console.WriteLine($"rawFormBytes.len {rawFormBytes.Length} audio actualPreAlarm {actualPreAlarm} actualPostAlarm{actualPostAlarm} audioPreAlarm{audioPreAlarm} audioPostAlarm {audioPostAlarm}");
                            rawFormBytes = AllignmentDataHelper.ShiftArray(rawAudio, audioPreAlarm, audioPostAlarm, actualPreAlarm,
                                actualPostAlarm);
                         }
                   }
                   else
                   {
                        Console.WriteLine("audio mismatch below tolerance threshold.");
                   }
                }
                            audioTemp.Write(rawFormBytes, startIdx, rawFormBytes.Length - startIdx);
                            audioTemp.Close();

                            if (sourceFormat == SourceAudioFormat.G726)
                            {
                                StringBuilder cmdParams = new StringBuilder("-64 -l -L");
                                cmdParams.AppendFormat(" -i \"{0}\"", audioFilename);
                                audioFilename = audioPath + ".pcm";
                                cmdParams.AppendFormat(" -o \"{0}\"", audioFilename);
                                _g726Support.LaunchProgram(cmdParams.ToString(), -1);
                            }
                        }

            return audioFilename;
        }

        public string PrepareVideoFile(string form, string audioFilename = null, double calibrationAdjustmentInSeconds = 0.0, bool includeLogo = true, bool isHQVideo = false)
        {
            //Get source video
            string mp4Filename = string.Empty;

            byte[] rawFormBytes = _eventFile.ReadForm(form);
            if (rawFormBytes != null)
            {
                DataHeader dataHeader = new DataHeader(new MemoryStream(rawFormBytes));

                SourceVideoFormat sourceFormat = GetVideoFormat(form);
                string videoExtension = sourceFormat == SourceVideoFormat.MPEG4Part2 ? ".m4v" : ".h264";

                string videoPath = Path.Combine(_appOptions.VideoCachePath, _dceFullFileNameNoExtension + "_" + form);
                string h264Filename = videoPath + videoExtension;

                FileStream h264Temp = File.OpenWrite(h264Filename);

                int startIdx = (int)dataHeader.DataHeaderOffset;
                h264Temp.Write(rawFormBytes, startIdx, rawFormBytes.Length - startIdx);
                h264Temp.Close();

                StringBuilder arguments = new StringBuilder(256);

                mp4Filename = videoPath + ".mp4";
                if (_framerate.HasValue)
                {
                    arguments.AppendFormat(" -framerate {0} ", _framerate);
                }

                double eventLength = Math.Round(_dceInfo.EventLength.TotalSeconds, 0);
                if (isHQVideo)
                {
                    _videoWidth = 1280;
                    _videoHeight = 720;
                }


                if (includeLogo)
                {   
                    if (string.IsNullOrEmpty(audioFilename))
                    {
                        if (sourceFormat == SourceVideoFormat.H264)
                        {
                            arguments.AppendFormat("  -i \"{0}\" -i \"{4}\" -y -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{1}\" -t \"{2}\" \"{3}\"",
                                                    h264Filename, _framerate, eventLength, mp4Filename, _exportLogo, _videoWidth, _videoHeight);

                        }
                        else
                        {
                            arguments.AppendFormat(" -i \"{0}\" -i \"{4}\" -y -codec:video mpeg4 -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{1}\" -t \"{2}\" \"{3}\"",
                                                        h264Filename, _framerate, eventLength, mp4Filename, _exportLogo, _videoWidth, _videoHeight);
                        }
                    }
                    else
                    {
                        if (sourceFormat == SourceVideoFormat.H264)
                        {
                            arguments.AppendFormat(" -i \"{0}\" -i \"{1}\" -i \"{6}\" -y -shortest -af \"volume={2}dB\" -filter_complex \"[0:v]scale={7}:{8}[scaled];[scaled][2:v]overlay=15:15\" -r \"{3}\" -t \"{4}\" \"{5}\"",
                                                        h264Filename, audioFilename, _appOptions.AudioDbBoost, _framerate, eventLength, mp4Filename, _exportLogo, _videoWidth, _videoHeight);
                        }
                        else
                        {
                            if (calibrationAdjustmentInSeconds != 0.0)
                            {
                                arguments.AppendFormat(" -ss {0} ",calibrationAdjustmentInSeconds);
                            }

                            arguments.AppendFormat(" -y -i \"{0}\" -i \"{5}\" -codec:video mpeg4 " +
                          " -f s16le -ar 8000 -ac 1 -i \"{1}\" -shortest -filter_complex " +
                          "\"[0:v]scale={6}:{7}[scaled];[scaled][1:v]overlay=15:15\" -r \"{2}\"  " +
                          "-b:a 32k -t \"{3}\" \"{4}\"",
                                                        h264Filename,audioFilename, _framerate, 
                                                        eventLength, mp4Filename, _exportLogo, _videoWidth, _videoHeight);
                        }
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(audioFilename))
                    {
                        if (sourceFormat == SourceVideoFormat.H264)
                        {
                            arguments.AppendFormat("  -i \"{0}\" -y -codec:video copy -r \"{1}\" -t \"{2}\" \"{3}\"",
                                                    h264Filename, _framerate, eventLength, mp4Filename);
                        }
                        else
                        {
                            arguments.AppendFormat(" -i \"{0}\" -y -codec:video mpeg4 -r \"{1}\" -t \"{2}\" \"{3}\"",
                                                        h264Filename, _framerate, eventLength, mp4Filename);
                        }
                    }
                    else
                    {
                        if (sourceFormat == SourceVideoFormat.H264)
                        {
                            arguments.AppendFormat(" -i \"{0}\" -i \"{1}\" -y -codec:video copy -shortest -af \"volume={2}dB\" -r \"{3}\" -t \"{4}\" \"{5}\"",
                                                        h264Filename, audioFilename, _appOptions.AudioDbBoost, _framerate, eventLength, mp4Filename);
                        }
                        else
                        {
                            if (calibrationAdjustmentInSeconds != 0.0)
                            {
                                arguments.AppendFormat(" -ss {0} ", calibrationAdjustmentInSeconds);
                            }

                            arguments.AppendFormat(" -y -i \"{0}\" -codec:video mpeg4 " +
                                                        " -f s16le -ar 8000 -ac 1 -i \"{1}\" -shortest " +
                                                        "-r \"{2}\"  -b:a 32k -t \"{3}\" \"{4}\"",
                                                        h264Filename, audioFilename, _framerate, eventLength, mp4Filename);
                                                        
                        }
                    }
                }

                _ffmpegSupport.LaunchProgram(arguments.ToString(), -1);
            }

            return mp4Filename;
        }


        public string PrepareSingleVideoExportFile(string form, string audioFilename = null,
                                       bool includeLogo = false, bool isHQVideo = false, int framerate = 10)
        {
            string mp4FileName = string.Empty;

            SourceVideoFormat sourceFormat = GetVideoFormat(form);

            string inputFileName = Path.Combine(_appOptions.VideoCachePath, _dceFullFileNameNoExtension + "_" + form);

            string mp4Filename_input = inputFileName + (sourceFormat == SourceVideoFormat.MPEG4Part2 ? ".m4v" : ".h264");
            StringBuilder arguments = new StringBuilder(256);

            mp4FileName = inputFileName + "_export.mp4";
            if (_framerate.HasValue)
            {
                arguments.AppendFormat(" -framerate {0} ", _framerate);
            }

            // override the framerate settings for the export process
            _framerate = framerate;

            double eventLength = Math.Round(_dceInfo.EventLength.TotalSeconds, 0);

            if (isHQVideo)
            {
                _videoWidth = 1280;
                _videoHeight = 720;
            }

            if (includeLogo)
            {
                if (string.IsNullOrEmpty(audioFilename))
                {
                    if (sourceFormat == SourceVideoFormat.H264)
                    {
                        arguments.AppendFormat("-i \"{0}\" -i \"{1}\" -y -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{2}\" -t \"{3}\" \"{4}\"",
                                                mp4Filename_input, _exportLogo, _framerate, eventLength, mp4FileName, _videoWidth, _videoHeight);
                    }
                    else
                    {
                        arguments.AppendFormat("-i \"{0}\" -i \"{1}\"  -y -codec:video mpeg4 -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{2}\" -t \"{3}\" \"{4}\"",
                                                    mp4Filename_input, _exportLogo, _framerate, eventLength, mp4FileName, _videoWidth, _videoHeight);
                    }
                }
                else
                {
                    if (sourceFormat == SourceVideoFormat.H264)
                    {
                        arguments.AppendFormat("-i \"{0}\" -i \"{1}\" -i \"{2}\" -y -shortest -af \"volume={3}dB\" -filter_complex \"[0:v]scale={7}:{8}[scaled];[scaled][2:v]overlay=15:15\" -r \"{4}\" -t \"{5}\" \"{6}\"",
                                                    mp4Filename_input, audioFilename, _exportLogo, _appOptions.AudioDbBoost, _framerate, eventLength, mp4FileName, _videoWidth, _videoHeight);
                    }
                    else
                    {
                        arguments.AppendFormat("-y -i \"{0}\" -i \"{1}\" -codec:video mpeg4 " +
                      " -f s16le -ar 8000 -ac 1 -i \"{2}\" -shortest -filter_complex " +
                      "\"[0:v]scale={6}:{7}[scaled];[scaled][1:v]overlay=15:15\" -r \"{3}\"" +
                      " -t \"{4}\" \"{5}\"",
                                                mp4Filename_input, _exportLogo, audioFilename, _framerate, eventLength, mp4FileName, _videoWidth, _videoHeight);
                    }
                }
            }
            else
            {
                if (string.IsNullOrEmpty(audioFilename))
                {
                    if (sourceFormat == SourceVideoFormat.H264)
                    {
                        arguments.AppendFormat("-i \"{0}\" -i \"{1}\" -y -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{2}\" -t \"{3}\" \"{4}\"",
                                               mp4Filename_input, _exportLogo, _framerate, eventLength, mp4FileName, _videoWidth, _videoHeight);
                    }
                    else
                    {
                        arguments.AppendFormat("-i \"{0}\" -i \"{1}\"  -y -codec:video mpeg4 -filter_complex \"[0:v]scale={5}:{6}[scaled];[scaled][1:v]overlay=15:15\" -r \"{2}\" -t \"{3}\" \"{4}\"",
                                                   mp4Filename_input, _exportLogo, _framerate, eventLength, mp4FileName,  _videoWidth, _videoHeight);
                    }
                }
                else
                {
                    if (sourceFormat == SourceVideoFormat.H264)
                    {
                        arguments.AppendFormat("-i \"{0}\" -i \"{1}\" -i \"{2}\" -y -shortest -af \"volume={3}dB\" -filter_complex \"[0:v]scale={7}:{8}[scaled];[scaled][2:v]overlay=15:15\" -r \"{4}\" -t \"{5}\" \"{6}\"",
                                                mp4Filename_input, audioFilename, _exportLogo, _appOptions.AudioDbBoost, _framerate, eventLength, mp4FileName, _videoWidth, _videoHeight);
                    }
                    else
                    {
                        arguments.AppendFormat("-y -i \"{0}\" -i \"{1}\" -codec:video mpeg4 " +
                                                    " -f s16le -ar 8000 -ac 1 -i \"{2}\" -shortest -filter_complex " +
                                                    "\"[0:v]scale={6}:{7}[scaled];[scaled][1:v]overlay=15:15\" -r \"{3}\" -t \"{4}\" \"{5}\"",
                                                    mp4Filename_input, _exportLogo, audioFilename, _framerate, eventLength, mp4FileName,  _videoWidth, _videoHeight);
                    }
                }
            }

            _ffmpegSupport.LaunchProgram(arguments.ToString(), -1);

            return mp4FileName;
        }

        /// <summary>
        /// Adds Subtitles to a video
        /// </summary>
        public void AddDataText(DCEInfo dceInfo, string fileName)
        {
            if (dceInfo != null)
            {
                if (dceInfo?.ForceDataPoints > 0)
                {
                    var durationInterval = dceInfo.EventLength.TotalSeconds / dceInfo.ForceDataPoints;

                    var inputFileName = fileName;
                    double pointCumTime = 0;
                    var currentSubtitleDateTime = dceInfo.EventVideoStartUtc;
                    var subtitleFile = fileName + "-subtile.mp4";
                    var subtitlePath = System.IO.Path.Combine(_appOptions.VideoCachePath, @"subtitle.srt");
                    if (System.IO.File.Exists(subtitlePath))
                    {
                        System.IO.File.Delete(subtitlePath);
                    }

                    DateTime startTime = dceInfo.EventTriggerUtc != DateTime.MinValue ?
                        dceInfo.EventTriggerUtc : dceInfo.EventVideoStartUtc;
                    var builder = new StringBuilder();
                    for (int i = 0; i < dceInfo.ForceDataPoints; i++)
                    {
                        if (i < dceInfo.LateralForceData.Length)
                        {

                            var time = currentSubtitleDateTime - startTime;
                            var datapoint = (int)(pointCumTime / (dceInfo.FrameLengthMs / 1000.0)) + 1;
                            var telemetryPoint = dceInfo.EventFile.GetTelemetrics(DataSourceDataType.GPS, datapoint,
                                new TimeSpan(0, 0, 0, 0, 500));
                            var speedText = "N/A";
                            if (telemetryPoint?.Speed != null)
                            {
                                if (RegionInfo.CurrentRegion.IsMetric)
                                {
                                    var kphText = telemetryPoint.Speed.GetSpeed(BradeNix.Utilities.SpeedUnitType.Kph).ToString("F2");
                                    speedText = $"{kphText} KPH";
                                }
                                else
                                {
                                    var mphText = telemetryPoint.Speed.GetSpeed(BradeNix.Utilities.SpeedUnitType.Mph).ToString("F2");
                                    speedText = $"{mphText} MPH";
                                }
                            }

                            var subtitleText =
                                $"FWD: {dceInfo.ForwardForceData[i].ToString("F2"),5} LAT: {dceInfo.LateralForceData[i].ToString("F2"),5} Time: {time.TotalSeconds.ToString("F2"),5} Speed: {speedText,3} Event Occurrence: {currentSubtitleDateTime.ToShortTimeString()} UTC";
                                
                            currentSubtitleDateTime = currentSubtitleDateTime.AddMilliseconds(durationInterval * 1000);
                            // Create the start and time subtitle points.
                            var videoStart = TimeSpan.FromSeconds(pointCumTime).ToString();
                        videoStart = !videoStart.Contains(".")
                            ? videoStart + ",000"
                            : videoStart.Replace('.', ',').Substring(0, (videoStart.Length - 4));
                        var videoEnd = TimeSpan.FromSeconds(pointCumTime + durationInterval).ToString();
                        videoEnd = !videoEnd.Contains(".")
                            ? videoEnd + ",000"
                            : videoEnd.Replace('.', ',').Substring(0, (videoEnd.Length - 4));
                        var subtitlePoint =
                                $"{(i+1).ToString()}\r\n{videoStart} --> {videoEnd}\r\n{subtitleText}\r\n";
                            builder.Append(subtitlePoint);
                            // Don't add a space after the last subtitle segment.
                            if (i < dceInfo.ForceDataPoints - 1)
                            {
                                builder.Append("\r\n");
                            }
                        }
                        pointCumTime += durationInterval;
                     }
                    File.AppendAllText(subtitlePath, builder.ToString());
                    // Fix path for FFMPEG subtitle command
                    if (subtitlePath != null)
                    {
                        subtitlePath = subtitlePath.Replace("\\", "\\\\").Replace("C:", "c\\:");
                        var arguments = new StringBuilder();
                        arguments.Append(
                            $"-i \"{inputFileName}\" -vf \"subtitles='{subtitlePath}':'force_style=Alignment=2,Fontname=Tahoma,Fontsize=16,MarginL=0,MarginR=0'\" \"{subtitleFile}\"");
                        _ffmpegSupport.LaunchProgram(arguments.ToString(), -1);
                    }

                    if (File.Exists(subtitleFile))
                    {
                        File.Delete(fileName);
                        File.Move(subtitleFile, fileName);
                    }
                }
            }
        }

        public string PrepareCombinedVideoExportFile(string leftFile, string rightFile)
        {
            string mp4FileName = System.IO.Path.Combine(_appOptions.VideoCachePath, _dceFullFileNameNoExtension) + "_export.mp4";
            StringBuilder arguments = new StringBuilder(256);

            // rear first then forward
            arguments.AppendFormat("-i \"{0}\" -i \"{1}\" -y -filter_complex \"[0:v]setpts=PTS-STARTPTS, pad=iw*2:ih[back]; [1:v] setpts=PTS-STARTPTS[fwd]; [back][fwd] overlay=w\"  \"{2}\"",
                                                leftFile, rightFile, mp4FileName);

            _ffmpegSupport.LaunchProgram(arguments.ToString(), -1);
            return mp4FileName;
        }

        public IList<ExportThumbnailInfo> GenerateThumbnails()
        {
            List<ExportThumbnailInfo> exportThumbnailInfoList = new List<ExportThumbnailInfo>();

            //Generate thumbnail for each video, lessen the dependence of _dceInfo
            var generationTypes = new[]
            {
                new { Path = _dceInfo.MediaVFWE, Type = ExportThumbnailInfo.ThumbnailType.Outside },
                new { Path = _dceInfo.MediaVRWE, Type = ExportThumbnailInfo.ThumbnailType.Inside },
                new { Path = (Uri)null, Type = ExportThumbnailInfo.ThumbnailType.Both },
                new { Path = _dceInfo.MediaVaf1, Type = ExportThumbnailInfo.ThumbnailType.Aux1 },
                new { Path = _dceInfo.MediaVaf2, Type = ExportThumbnailInfo.ThumbnailType.Aux2 },
                new { Path = _dceInfo.MediaVaf3, Type = ExportThumbnailInfo.ThumbnailType.Aux3 },
                new { Path = _dceInfo.MediaVaf4, Type = ExportThumbnailInfo.ThumbnailType.Aux4 }
            };

            foreach (var type in generationTypes)
            {
                if (type.Path != null && !string.IsNullOrEmpty(type.Path.LocalPath))
                {
                    switch (type.Type)
                    {
                        case ExportThumbnailInfo.ThumbnailType.Aux1:
                        case ExportThumbnailInfo.ThumbnailType.Aux2:
                        case ExportThumbnailInfo.ThumbnailType.Aux3:
                        case ExportThumbnailInfo.ThumbnailType.Aux4:
                            // Only create AVM if AVM packet exists
                            if (!_dceInfo.AvmVideoPresent)
                            {
                                continue;
                            }
                            var generatedAvmThumbnailPath = GenerateJpgThumbnail(type.Path.LocalPath);
                            if (string.IsNullOrEmpty(generatedAvmThumbnailPath))
                            {
                                continue;
                            }
                            exportThumbnailInfoList.Add(new ExportThumbnailInfo(type.Type) 
                                                        { 
                                                            ThumbnailPath = generatedAvmThumbnailPath 
                                                        });
                            break;
                        case ExportThumbnailInfo.ThumbnailType.Inside:
                        case ExportThumbnailInfo.ThumbnailType.Outside:
                            // Only create regular thumb if we are not using AVM
                            if (_dceInfo.AvmVideoPresent)
                            {
                                continue;
                            }
                            var generatedThumbnailPath = GenerateJpgThumbnail(type.Path.LocalPath);
                            if (string.IsNullOrEmpty(generatedThumbnailPath))
                            {
                                continue;
                            }
                            exportThumbnailInfoList.Add(new ExportThumbnailInfo(type.Type) 
                                                        { 
                                                            ThumbnailPath = generatedThumbnailPath 
                                                        });
                            break;
                    }
                }
                //Special case will always return thumb nail as either
                // forward or rear facing no auxillary fomat possible 
                else if (type.Type == ExportThumbnailInfo.ThumbnailType.Both && _dceInfo.ForwardVideoAvailable && _dceInfo.RearVideoAvailable)
                {
                    var tempLeftThumbnailPath = GenerateJpgThumbnail(_dceInfo.MediaVRWE.LocalPath, true);
                    var tempRightThumbnailPath = GenerateJpgThumbnail(_dceInfo.MediaVFWE.LocalPath, true);
                    if (!string.IsNullOrEmpty(tempLeftThumbnailPath) && !string.IsNullOrEmpty(tempRightThumbnailPath))
                    {
                        exportThumbnailInfoList.Add(new ExportThumbnailInfo(type.Type) 
                                                    { 
                                                        ThumbnailPath = tempLeftThumbnailPath, 
                                                        RightThumbnailPath = tempRightThumbnailPath 
                                                    });
                    }
                }
            }

            return exportThumbnailInfoList;
        }

        public string GenerateJpgThumbnail(string mp4FullPath, bool halfWidth = false)
        {
            StringBuilder arguments = new StringBuilder(256);


            var previewImagePath = Path.Combine(_appOptions.ImageCachePath, "image_" + Path.GetFileNameWithoutExtension(mp4FullPath)) + (halfWidth ? "_half.jpg" : ".jpg");

            var halfWidthOption = halfWidth ? "-vf crop=iw/2:ih" : "";
            arguments.AppendFormat("-i \"{0}\"  -y {1} -vframes 1 -ss 0 \"{2}\"", mp4FullPath, halfWidthOption, previewImagePath);
            _ffmpegSupport.LaunchProgram(arguments.ToString());

            return previewImagePath;
        }

        private SourceAudioFormat GetAudioFormat(string audioForm)
        {
            if (_eventFile.GetFormPayloadVersion(audioForm) <= 0)
            {
                return SourceAudioFormat.G726;
            }

            return SourceAudioFormat.OGG;
        }

        private SourceVideoFormat GetVideoFormat(string videoForm)
        {
            if (_eventFile.GetFormPayloadVersion(videoForm) <= 0)
            {
                return SourceVideoFormat.MPEG4Part2;
            }

            return SourceVideoFormat.H264;
        }

        #endregion
    }
}
