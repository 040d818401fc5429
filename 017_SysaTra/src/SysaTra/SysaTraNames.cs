// The display colours the ray-data windows and their controls share (one class, under both names).
global using FX64_Colors = FX64_Detector.FX64_Colors;
global using TORDARIX_Colors = FX64_Detector.FX64_Colors;
